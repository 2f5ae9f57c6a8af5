/*
 * Pop-up that freezes time while the player picks touch or accelerometer control. Open saves
 * Time.timeScale and then sets it to zero. Either choice switches GameManager's mode, stores the
 * mode and the prompt flag in Profile, restores the saved scale, reloads and starts the game,
 * refreshes the touch area, then closes.
 */
using UnityEngine;

public class UIControlModePopUp : UIPopUp 
{
    public UIGameTouchMode uiGameTouchMode;
    public UISprite checkedSprite;
    private float m_timeScale = 1.0f;
    private bool canShowControlSelection = true;

    private void CanShowControlSelection()
    {
        // The check mark shows exactly when further control-selection prompts are turned off.
        canShowControlSelection = !canShowControlSelection;
        checkedSprite.enabled =  !canShowControlSelection;
    }
    private void TouchMode()
    {
        GameManager.SwitchControlMode(GameControlMode.TouchMode);
		Profile.CanShowControlSelection = canShowControlSelection;
		Profile.ControlMode = GameControlMode.TouchMode;
        Time.timeScale = m_timeScale;

        GameCycle.LoadGame();
        GameCycle.InitGame();
        uiGameTouchMode.CheckGameMode();
        Close();
    }

    private void AccelerometerMode()
    {
        GameManager.SwitchControlMode(GameControlMode.AccelerometerMode);
		Profile.CanShowControlSelection = canShowControlSelection;
		Profile.ControlMode = GameControlMode.AccelerometerMode;
        Time.timeScale = m_timeScale;
		
		GameCycle.LoadGame();
		GameCycle.InitGame();
		uiGameTouchMode.CheckGameMode();
		Close();
	}

    public override void Open()
    {
		canShowControlSelection = true;
        checkedSprite.enabled = !canShowControlSelection;
		m_timeScale = Time.timeScale;
		
        base.Open ();
        Time.timeScale = 0.0f;
    }
}
