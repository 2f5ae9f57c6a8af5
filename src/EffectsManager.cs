/*
 * Switches camera and scene effects around a world change and keeps one environment effect active
 * per world. When a world change begins, the camera draws only the TransparentFX layer and a
 * change plane appears. When the player's change animation ends, the saved culling mask and the
 * shadow return. In High quality mode the effect for the new world, or the forest at game start,
 * replaces the previous one, and the menu hides it.
 */
using UnityEngine;

public class EffectsManager : MonoBehaviour {

    #region Public variables
    public GameObject changeWorldPlane;
    public GameObject hiveEffect;
    public Camera mainCamera;
    public GameObject shadow;
    public GameObject forestEffect;
    public GameObject pondEffect;
    public GameObject theklaEffect;
    #endregion

    private GameObject CurrentEnvironmentEffect {
       // The setter deactivates the previous effect before activating the new one; the value must
       // not be null.
       get { return m_currentEnvironmentEffect; }

        set {
            if (m_currentEnvironmentEffect != null)
            {
                m_currentEnvironmentEffect.SetActive(false);
            }
            m_currentEnvironmentEffect = value;
            m_currentEnvironmentEffect.SetActive(true);
        }
    }

    #region Private variables
    private int initialCullingMask;
    GameObject m_currentEnvironmentEffect;
    Player player;
    #endregion

    #region Unity functions
    void Awake()
    {
        player = GameManager.Player;

        GameCycle.OnMenuCalled += OnMenuCalled;
        // OnGameInit is only subscribed when the quality mode is High at Awake, so the starting
        // forest effect depends on that mode at that moment.
        if (TexturesManager.currentMode == TexturesManager.QualityMode.High) {
            GameCycle.OnGameInit += OnGameInit;
        }

        GameManager.WorldsManager.OnWorldChangeBegin += OnWorldChangeBegin;
        GameManager.Player.OnWorldChangeAnimationEnd += OnWorldChangeAnimationEnd;
        player.Ai.portalBehaviour.OnDistancePortalMovementBegin += OnDistancePortalMovementBegin;
        player.Ai.portalBehaviour.OnDistancePortalMovementEnd += OnDistancePortalMovementEnd;

        // Saved once here and restored after every world change.
        initialCullingMask = mainCamera.cullingMask;
        
        // Ends with the plane and the hive effect inactive.
        changeWorldPlane.SetActiveRecursively(true);
        changeWorldPlane.SetActiveRecursively(false);
        hiveEffect.SetActiveRecursively(false);
    }

    void OnDestroy() {
        GameCycle.OnMenuCalled -= OnMenuCalled;
        // Removing a handler that was never added, as when the mode was not High, has no effect.
        GameCycle.OnGameInit -= OnGameInit;

        // Safety conditions,those can be wrong depending on the route of world creation.
        if (GameManager.WorldsManager != null) {
            GameManager.WorldsManager.OnWorldChangeBegin -= OnWorldChangeBegin;
        }

        player.OnWorldChangeAnimationEnd -= OnWorldChangeAnimationEnd;
        player.Ai.portalBehaviour.OnDistancePortalMovementBegin -= OnDistancePortalMovementBegin;
        player.Ai.portalBehaviour.OnDistancePortalMovementEnd -= OnDistancePortalMovementEnd;
    }
    #endregion

    #region Event handlers
    private void OnWorldChangeAnimationEnd() {
        mainCamera.cullingMask = initialCullingMask;
        changeWorldPlane.SetActiveRecursively(false);
        shadow.SetActiveRecursively(true);
    }

    private void OnWorldChangeBegin(WorldsManager.Worlds _world) {    
        // A mask with only the TransparentFX bit set; with that layer at index 1, the mask is 2.
        mainCamera.cullingMask = 0 | 1 << LayerMask.NameToLayer("TransparentFX");
        changeWorldPlane.SetActiveRecursively(true);
        shadow.SetActiveRecursively(false);
        // In lower modes the previous effect stays as it was.
        if (TexturesManager.currentMode == TexturesManager.QualityMode.High) {
            startEffect(_world);
        }
    }

    private void OnGameInit() {
        startEffect(WorldsManager.Worlds.Forest);
    }

    private void OnMenuCalled() {
        if (CurrentEnvironmentEffect != null) {
            // Keeps the reference, so the next assignment deactivates it again before turning on
            // the new one.
            CurrentEnvironmentEffect.SetActiveRecursively(false);
        }
    }

    private void OnDistancePortalMovementBegin(float time) {
    }

    private void OnDistancePortalMovementEnd() {
    }
    #endregion


    public void startEffect(WorldsManager.Worlds _world) {
        // Worlds not listed here leave the current effect unchanged.
        switch (_world) {
            case WorldsManager.Worlds.Forest:
                CurrentEnvironmentEffect = forestEffect;
                break;
            case WorldsManager.Worlds.Pond:
                CurrentEnvironmentEffect = pondEffect;
                break;
            case WorldsManager.Worlds.Thekla:
                CurrentEnvironmentEffect = theklaEffect;
                break;
        }
    }

 



}
