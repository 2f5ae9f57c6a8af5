/*
 * Shows mission progress. On open it updates the mission animation. If the player is dead, it
 * shows the continue button and plays the unfinished animation; otherwise it shows the back
 * button, and the background only while Time.timeScale is zero. Close first skips an unfinished
 * animation and returns false.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIMissionScreen : UIScreen
{
	public UIMissionAnimation missionAnimation;
	public GameObject backButton;
	public GameObject continueButton;
	public GameObject background;
	
	private Player player;
	private bool backPressed;
	
	private void Awake()
	{
		player = GameManager.Player;
	}
	
	private void Update()
	{
		if(Input.GetKeyUp(KeyCode.Escape) && !backPressed)
		{
			// A close that only skips the animation leaves back open for the next press.
			backPressed = Close();
		}
	}
	
	public override void Open()
	{
		base.Open();
		
		List<Mission> missions = GameManager.Missions;
		missionAnimation.Update(missions, MissionManager.ActiveMissions);
		
		backPressed = false;
		if(player.Health.Dead)
		{
			backButton.SetActiveRecursively(false);
			continueButton.SetActiveRecursively(true);
			
			if(!missionAnimation.Done)
			{
				StartCoroutine(missionAnimation.Animate());
			}
		}
		else
		{
			backButton.SetActiveRecursively(true);
			continueButton.SetActiveRecursively(false);
			background.SetActiveRecursively(Time.timeScale == 0);
		}
	}
	
	public override bool Close()
	{
		if(!missionAnimation.Done)
		{
			// The Animate coroutine is stopped before skipping so that it cannot keep stepping
			// after the skip.
			StopAllCoroutines();
			missionAnimation.Skip();
			return false;
		}
		
		return base.Close();
	}
}
