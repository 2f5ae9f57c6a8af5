/*
 * Switches screens for the game scene. It listens to GameCycle, screen, collectible and consumable
 * events and answers each one by picking the next screen with ChangeTo and setting that screen's
 * OnClose, which decides where closing it leads. Start plays the opening story once per profile
 * and otherwise goes straight to the menu. The end story is deferred: collecting everything only
 * sets a flag, and the next menu call uses it up. Handlers are added in Awake and removed in
 * OnDestroy, so the two lists must be kept in step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class UIGameManager : UIManager
{
    public event Action OnInitialStory;
    public event Action OnEndStory;
    public event Action OnFinishTweenParetalPopUp;

    /// <summary>
    /// Found by a scene search on first access and cached; if no instance exists it stays null, and
    /// the next access searches again.
    /// </summary>
    private static UIGameManager _instance;
    public static UIGameManager Instance
    {
        get
        {
            if (_instance == null)
                _instance = (UIGameManager)FindObjectOfType(typeof(UIGameManager));
            return _instance;
        }
    }

    public UIHud uiHud;
    public UIPauseScreen uiPause;
    public UIHelpScreen uiHelp;
    public UIMissionScreen uiMission;
    public UIEquipScreen uiEquip;
    public UIMainMenuScreen uiMenu;
    public UIStoreScreen uiStore;
    public UIResultScreen uiResult;
    public UIZoomCollectibles uiZoom;
    public UIStoryScreen uiStoryInit;
    public UIStoryScreen uiStoryEnd;
    public UIControlModePopUp uiControlModePopUp;
    public UIGameTouchMode uiGameTouchMode;
    /// <summary>
    /// Set once every collectible is gathered, and consumed by the next OnMenuCalled, which then
    /// shows the end story instead of the menu.
    /// </summary>
    bool m_showEndStory;

    /// <summary>
    /// Seconds between the player's death and the equip screen; LateConsumables runs 0.01 seconds
    /// after this.
    /// </summary>
    public float timeToGameOver = 2f;

    ConsumablesManager consumables;

    protected override void Awake()
    {
        base.Awake();

        // Kept in a field so OnDestroy unsubscribes from the same object; its Unity null check
        // there skips that step if the manager is already destroyed.
        consumables = GameManager.ConsumablesManager;

        GameCycle.OnGameInit += OnGameInit;
        GameCycle.OnGameResumed += OnGameResumed;
        GameCycle.OnGameFinished += OnGameFinished;
        GameCycle.OnGamePaused += OnGamePaused;
        GameCycle.OnGameLoaded += OnGameLoaded;
        GameCycle.OnMenuCalled += OnMenuCalled;
        GameCycle.OnPlayerDeath += OnPlayerDeath;
        GameCycle.OnGameHelp += OnHelp;

        uiResult.OnStore += OnUpgradesStore;
        uiMenu.OnStore += OnStore;
        uiMenu.OnMission += OnMission;
        uiMenu.OnZoom += OnZoom;
        uiPause.OnMission += OnPauseMission;

        GameManager.CollectiblesManager.OnAllCollected += OnAllCollected;

        // Any of these consumables starting brings the HUD back.
        consumables.OnExtraChanceBegin += BackToGame;
        consumables.OnGoldenHiveBegin += BackToGame;
        consumables.OnSilverHiveBegin += BackToGame;
    }

    protected override void Start()
    {
        base.Start();

        // The flag is saved before the story is shown, so the opening story plays only once per
        // profile.
        if (!Profile.SeeStoryInit)
        {
            Profile.SeeStoryInit = true;
            ShowStoryInit();
        }
        else
        {
            GameCycle.CallMenu();
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        GameCycle.OnGameInit -= OnGameInit;
        GameCycle.OnGameResumed -= OnGameResumed;
        GameCycle.OnGameFinished -= OnGameFinished;
        GameCycle.OnGamePaused -= OnGamePaused;
        GameCycle.OnGameLoaded -= OnGameLoaded;
        GameCycle.OnMenuCalled -= OnMenuCalled;
        GameCycle.OnPlayerDeath -= OnPlayerDeath;
        GameCycle.OnGameHelp -= OnHelp;

        uiResult.OnStore -= OnUpgradesStore;
        uiMenu.OnStore -= OnStore;
        uiMenu.OnMission -= OnMission;
        uiMenu.OnZoom -= OnZoom;
        uiPause.OnMission -= OnPauseMission;

        if (GameManager.CollectiblesManager)
        {
            GameManager.CollectiblesManager.OnAllCollected -= OnAllCollected;
        }

        if (!consumables)
            return;

        consumables.OnExtraChanceBegin -= BackToGame;
        consumables.OnGoldenHiveBegin -= BackToGame;
        consumables.OnSilverHiveBegin -= BackToGame;

    }

    /// <summary>
    /// Pressing H shows the end story at any time and marks it as seen.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.H))
        {
            ShowStoryEnd();
        }
    }

    /// <summary>
    /// When the profile allows a choice of controls, the pop-up opens and the game does not start
    /// here; otherwise the game is loaded, initialised and the touch mode checked, in that order.
    /// </summary>
    public void OpenUIControlModePopUp()
    {
        if (Profile.CanShowControlSelection)
        {
            uiControlModePopUp.Open();
        }
        else
        {
            GameCycle.LoadGame();
            GameCycle.InitGame();
            uiGameTouchMode.CheckGameMode();
        }
    }

    /// <summary>
    /// Only these screens are hidden by Open and pop the history when they close; zoom and both
    /// story screens are shown through ChangeTo without being in this list.
    /// </summary>
    protected override void RegisterScreens()
    {
        screens.Add(uiPause);
        screens.Add(uiHelp);
        screens.Add(uiMission);
        screens.Add(uiHud);
        screens.Add(uiResult);
        screens.Add(uiEquip);
        screens.Add(uiMenu);
        screens.Add(uiStore);
    }

    #region Listeners

    /// <summary>
    /// Runs after the death delay. Closing the equip screen finishes the game unless OnClose has
    /// been switched to ChangeToHud first, as OnConsumableUsed does.
    /// </summary>
    protected void LateConsumables()
    {
        uiEquip.OnClose = GameCycle.FinishGame;
        ChangeToEquip();
    }

    protected void FinishGame()
    {
        GameCycle.FinishGame();
    }

    protected void OnConsumableUsed()
    {
        uiEquip.OnClose = ChangeToHud;
    }

    protected void ShowStoryInit()
    {
        uiStoryInit.OnClose = GameCycle.CallMenu;
        ChangeToStoryInit();

        if (OnInitialStory != null)
            OnInitialStory.Invoke();
    }

    /// <summary>
    /// Closing the end story goes through OnMenuCalled, so the menu follows unless another end
    /// story is still pending.
    /// </summary>
    protected void ShowStoryEnd()
    {
        if (!Profile.SeeStoryEnd)
        {
            Profile.SeeStoryEnd = true;
        }

        uiStoryEnd.OnClose = OnMenuCalled;
        ChangeToStoryEnd();

        if (OnEndStory != null)
            OnEndStory.Invoke();
    }
    #endregion

    #region Change states
    void ChangeToPause()
    {
        ChangeTo(uiPause);
    }

    void ChangeToCurrentMission()
    {
        ChangeTo(uiMission);
    }

    void ChangeToHud()
    {
        ChangeTo(uiHud);
    }

    void ChangeToResult()
    {
        ChangeTo(uiResult);
    }

    void ChangeToEquip()
    {
        ChangeTo(uiEquip);
    }

    void ChangeToMenu()
    {
        ChangeTo(uiMenu);
    }

    void ChangeToStore()
    {
        ChangeTo(uiStore);
    }

    void ChangeToStoryInit()
    {
        ChangeTo(uiStoryInit);
    }

    void ChangeToStoryEnd()
    {
        ChangeTo(uiStoryEnd);
    }

    void ChangeToHelp()
    {
        ChangeTo(uiHelp);
    }
    void ChangeToZoom()
    {
        ChangeTo(uiZoom);
    }

    void FinishTweenParetalPopUp()
    {
        if (OnFinishTweenParetalPopUp != null)
        {
            OnFinishTweenParetalPopUp.Invoke();
        }
    }
    #endregion

    #region Game Cicle Listeners
    void OnGameLoaded()
    {
        breadcrumb = new Stack<UIScreen>();
    }

    /// <summary>
    /// Closing the end story calls back into this method; the flag is already cleared by then, so
    /// the second pass opens the menu.
    /// </summary>
    void OnMenuCalled()
    {
        if (m_showEndStory)
        {
            m_showEndStory = false;
            uiStoryEnd.OnClose = OnMenuCalled;
            ChangeToStoryEnd();

            if (OnEndStory != null)
                OnEndStory.Invoke();
        }
        else
        {
            ChangeToMenu();
        }
    }

    /// <summary>
    /// A new run opens the equip screen first, and closing it shows the HUD.
    /// </summary>
    void OnGameInit()
    {
        uiEquip.OnClose = ChangeToHud;
        ChangeToEquip();
    }

    void OnGameResumed()
    {
        ChangeToHud();
    }

    /// <summary>
    /// Invoke finds LateConsumables by its name, so renaming that method silently stops the
    /// game-over flow.
    /// </summary>
    void OnPlayerDeath()
    {
        Invoke("LateConsumables", 0.01f + timeToGameOver);
    }

    void OnAllCollected()
    {
        m_showEndStory = true;
    }

    /// <summary>
    /// The mission screen comes first and hands over to the results screen when it closes.
    /// </summary>
    void OnGameFinished()
    {
        uiMission.OnClose = ChangeToResult;
        ChangeToCurrentMission();
    }

    /// <summary>
    /// The history is reset so that the pause screen becomes its only entry; help and missions
    /// opened from here close with Back.
    /// </summary>
    void OnGamePaused()
    {
        breadcrumb = new Stack<UIScreen>();
        ChangeToPause();
    }

    void BackToGame()
    {
        ChangeToHud();
    }

    /// <summary>
    /// When opened from the results screen, closing goes Back through the history rather than to
    /// the menu, and OpenUpgrades runs after the store is shown.
    /// </summary>
    void OnUpgradesStore()
    {
        uiStore.OnClose = Back;
        ChangeToStore();
        uiStore.OpenUpgrades();
    }

    void OnStore()
    {
        uiStore.OnClose = ChangeToMenu;
        ChangeToStore();
    }

    void OnMission()
    {
        uiMission.OnClose = ChangeToMenu;
        ChangeToCurrentMission();
    }

    void OnPauseMission()
    {
        uiMission.OnClose = Back;
        ChangeToCurrentMission();
    }

    void OnHelp()
    {
        uiHelp.OnClose = Back;
        ChangeToHelp();
    }

    void OnZoom()
    {
        uiZoom.OnClose = ChangeToMenu;
        ChangeToZoom();
    }

    #endregion

}
