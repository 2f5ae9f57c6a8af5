/*
 * Runs the pause menu. Open syncs the sound and music toggles with their managers and enables the
 * sprite for the current control mode. Update maps Escape to resuming and the Menu key to the
 * options tab. The private handlers pass each action on to GameCycle, the sound managers,
 * Analitycs or the OnMission subscribers.
 */
using UnityEngine;

public class UIPauseScreen : UIScreen 
{	
	public event System.Action OnMission;	
	public UIObjectToggleButton fxButton;
	public UIObjectToggleButton musicButton;
	public UIOptionsTab optionsTab;
	public UIGameTouchMode gameTouchMode;
	public UISprite accelerometerButton;
	public UISprite touchButton;
	
	/// <summary>
	/// Set by the first Escape after Open, so further Escape key-ups cannot call Resume again until
	/// Open clears it.
	/// </summary>
	bool backPressed;
	
	void Update()
	{			
		if( Input.GetKeyUp(KeyCode.Escape) && !backPressed ) 
		{
			backPressed = true;
			Resume();
		}
		else if(Input.GetKeyUp(KeyCode.Menu) )
		{
			optionsTab.OnClick();
		}
	}
	
	public override void Open ()
	{	
		fxButton.isOn = SoundFXManager.IsOn(); 
		musicButton.isOn = SoundMusicManager.IsOn();
		backPressed = false;
		base.Open ();
		switch(GameManager.ControlMode)
		{
		case GameControlMode.AccelerometerMode : 
			accelerometerButton.enabled = true;
			touchButton.enabled 		= false;
			break;
		case GameControlMode.TouchMode : 
			touchButton.enabled 		= true;
			accelerometerButton.enabled = false;
			break;
		}
	}
	
	/// <summary>
	/// Flips between the two modes, saving the new mode to Profile and applying it through
	/// GameManager, then enables only the matching sprite.
	/// </summary>
	private void SwitchGameControlMode()
	{
		switch(GameManager.ControlMode)
		{
		case GameControlMode.AccelerometerMode:
			Profile.ControlMode = GameControlMode.TouchMode; 
			GameManager.SwitchControlMode(GameControlMode.TouchMode);
			touchButton.enabled = true;
			accelerometerButton.enabled = false;
			break;
		case GameControlMode.TouchMode:
			Profile.ControlMode = GameControlMode.AccelerometerMode; 
			GameManager.SwitchControlMode(GameControlMode.AccelerometerMode);
			accelerometerButton.enabled = true;
			touchButton.enabled = false;		
			break;	
		}
	}
	
	private void Resume()
	{
		GameCycle.ResumeGame();
	}
	
	/// <summary>
	/// Checks the game mode before the game is reloaded and then initialized.
	/// </summary>
	private void Restart()
	{
		Analitycs.LogEvent("Restart Game");
		gameTouchMode.CheckGameMode();
		GameCycle.LoadGame();
		GameCycle.InitGame();
	}
			
	private void QuitGame()
	{
		Analitycs.LogEvent("Quit Game");
		GameCycle.CallMenu(); 
	}
	
	private void ToggleMusic()
	{
		SoundMusicManager.ToggleOnOff();
	}
	
	private void ToggleSound()
	{
		SoundFXManager.ToggleOnOff();
	}
	
	private void Missions()
	{
		if(OnMission != null)
		{
			OnMission();
		}
	}
}
