using System;
using System.Collections;
using UnityEngine;

//Responsible for notifying of specific game events, such as the game starting, pausing, finishing, restarting, etc...
//Ideally this should only happen once per state. Initiates the game's start phase, which includes the opening transition.
public class GameCycle : MonoBehaviour {
    static public bool playing = false;

    static private float startGameTime = 0.0f;
    static private float lastGameTime = 0.0f;

    static GameCycle _instance = null;

    /// <summary>
    /// While playing, the run time so far; after FinishGame, the length of the last run.
    /// </summary>
    static public float Duration {
        get {
            return playing? Time.time-startGameTime : lastGameTime-startGameTime;
        }
    }

    static GameCycle Instance {
        get {
            if (_instance == null) {
                // Looked up on first use and after the object is destroyed, so the static calls
                // below return early when no GameCycle exists.
                _instance = (GameCycle) FindObjectOfType (typeof (GameCycle));
            }
            
            return _instance;
        }
    }

    public static event Action OnMenuCalled; //game enters menu
    public static event Action OnInitialTransition; //initial transition is performed
    public static event Action OnGameLoaded; //loading (or resuming) the game. At the end of this call it is expected that game should start
    public static event Action OnGameInit; //game initializes
    public static event Action OnGamePaused; //game pauses
    public static event Action OnGameHelp; //game pauses to show help
    public static event Action OnGameResumed; //game resumes
    public static event Action OnPlayerDeath; //player dies
    public static event Action OnGameFinished; //game finishes because the player dies, for example
    public static event Action OnGameUnloaded;

    public float timeIncrease = 2;

    public static bool paused = false;

    private float timeScale = 1;

    private float debugTime = 0.5f;
    private float debugInitTime = -1;

    void OnEnable() {
        timeScale = 1;
    }

    void OnDestroy() {
        // Puts the time scale back to the saved value so that a pause or speed up does not carry
        // over past this object.
        Time.timeScale = timeScale;
        if (OnGameUnloaded != null) {
            OnGameUnloaded();
        }
    }

    void Update() {
        if (debugInitTime < 0) {
            debugInitTime = Time.time;
        } else if (Time.time - debugInitTime >= debugTime) {
        }
    }

    public static void CallMenu() {
        if (Instance == null) {
            return;
        }
        if (OnMenuCalled != null) {
            OnMenuCalled();
        }
        // Play takes place after the menu handlers have run, and resets the time scale and the
        // paused flag. The menu is no run, so Duration keeps the last run's length.
        Instance.Play();
        playing = false;
    }

    public static void InitTransition() {
        if (OnInitialTransition != null) {
            OnInitialTransition();
        }
    }
    
    public static void LoadGame() {
        if (Instance == null) {
            return;
        }
        Instance.Play();
        if (OnGameLoaded != null) {
            OnGameLoaded();
        }
    }
    
    //This should only be called once, it is the initial call to start the game.
    public static void InitGame() {
        if (Instance == null) { //perdeu o contato com o script manager
            return;
        }
        playing = true;
        startGameTime = Time.time;
        // Adds to the saved race count on every call, so calling it more than once a run counts
        // extra races.
        Profile.NumberOfRaces++;
        if (OnGameInit != null) {
            OnGameInit();
        }
    }

    public static void PauseGame() {
        if (Instance == null) {
            return;
        }
        Instance.Pause();
        if (OnGamePaused != null) {
            OnGamePaused();
        }
    }

    public static void GameHelp() {
        if (Instance == null) {
            return;
        }
        Instance.Pause();
        if (OnGameHelp != null) {
            OnGameHelp();
        }
    }

    public static void ResumeGame() {
        if (Instance == null) {
            return;
        }
        Instance.Play();
        if (OnGameResumed != null) {
            OnGameResumed();
        }
    }

    public static void PlayerDeath() {
        if (Instance == null) {
            return;
        }
        if (OnPlayerDeath != null) {
            OnPlayerDeath();
        }
    }

    public static void FinishGame() {
        if (Instance == null) {
            return;
        }
        playing = false;
        lastGameTime = Time.time;
        if (OnGameFinished != null) {
            OnGameFinished();
        }
    }

    public static void UnloadGame() {
        if (OnGameUnloaded != null) {
            OnGameUnloaded();
        }
    }

    public static void SpeedUp() {
        if (Instance == null) {
            return;
        }
        // As in SpeedDown, a pause keeps its time scale of 0.
        if (paused) {
            return;
        }
        // Based on the stored timeScale and not the current Time.timeScale, so repeated calls do
        // not multiply. With timeIncrease 2 the speed is 2.
        Time.timeScale = Instance.timeIncrease * Instance.timeScale;
    }

    public static void SpeedDown() {
        if (Instance == null) {
            return;
        }
        // A pause sets the time scale to 0, and this keeps SpeedDown from undoing that.
        if (paused) {
            return;
        }
        Time.timeScale = Instance.timeScale;
    }

    private void Pause() {
        Time.timeScale = 0;
        paused = true;
    }

    private void Play() {
        Time.timeScale = timeScale;
        paused = false;
        playing = true;
    }

    private IEnumerator WaitAndFinishGame(float waitTime) {
        yield return new WaitForSeconds(waitTime);
        Pause();
        if (OnGameFinished != null) {
            OnGameFinished();
        }
    }
}
