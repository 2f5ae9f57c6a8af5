/*
 * A help screen that resumes the game when it closes, from any caller or from Escape.
 */
using UnityEngine;

public class UIHelpScreen : UIScreen
{
	private bool backPressed;
	
	public override void Open()
	{
		base.Open();
		// Re-arms the Escape guard each time the screen opens.
		backPressed = false;
	}

	public override bool Close()
	{
		GameCycle.ResumeGame();
		return base.Close();
	}

	void Update()
	{
		// backPressed makes Escape close the screen only once per opening.
		if (Input.GetKeyUp(KeyCode.Escape) && !backPressed)
		{
			backPressed = true;
			Close();
		}
	}
}
