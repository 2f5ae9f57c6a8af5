/*
 * Builds the running track out of Block prefabs: each new block goes ahead of the current one or
 * to either side. Side blocks are linked as neighbours, and the block on the opposite side is
 * removed. Initialize runs on each game load: it picks the easy block list, spawns a starting
 * block at the origin and reads upgrade levels, and later level changes swap the list. Distance
 * updates count toward hive portal rolls, and pending flags here, in CollectiblesManager and in
 * WorldsManager are each used up by the next forward block.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BlockManager : MonoBehaviour {
    /// <summary>
    /// Raised at the end of CreateNewBlock once the new block and its extras are in place; it is
    /// not raised when a side block has no template.
    /// </summary>
    public static event Action OnCreateNewBlock;

    // Blocks
    public List<Block> initialBlocks;
    /// <summary>
    /// Chance of a hive portal per roll, indexed by the hivePortal upgrade level read in
    /// Initialize, so it needs an entry for every level that item can reach.
    /// </summary>
    public List<float> spawnHivePortalProbabilities;
    /// <summary>
    /// Same for honeycombs, indexed by the honeycomb level; every created block rolls against it.
    /// </summary>
    public List<float> spawnHoneyCombProbabilities;
    public Config config;
    private float probability;
    private int distance;
    private WorldsManager worldsManager;
    private DistancePortalMovement distancePortalMovement;
    private DistanceMonitor distanceMonitor;
    /// <summary>
    /// Guards the OnDistanceUpdated subscription so repeated loads or portal movements never add
    /// the handler twice.
    /// </summary>
    private bool isListeningDistance = false;
    /// <summary>
    /// Counts distance updates, not distance units, since the last hive portal roll; each roll and
    /// each portal movement resets it to 0.
    /// </summary>
    private int currentDistanceFromHivePortal = 0;
    private int upgradeHivePortalLevel = 0;
    /// <summary>
    /// Set by a successful roll and cleared when the next forward block spawns the portal, or by
    /// Initialize.
    /// </summary>
    private bool mustSpawnHivePortal = false;
    private bool firstPopulate;
    private UpgradableItem honeycomb;
    private int honeyCombUpgradeLevel;

    /// <summary>
    /// Number of distance updates that must pass before a roll: with 150, the 151st update rolls.
    /// </summary>
    public int distanceToHivePortal = 150;
    public float blockAdjustPositionX = 0.2f;
    private Block template;
    private Block newBlock;
    /// <summary>
    /// Pool of templates for forward blocks, replaced whenever the level changes.
    /// </summary>
    private List<Block> currentBlocksList = new List<Block>();
    private CollectiblesManager collectiblesManager;

    [System.Serializable]
    public class Config : ConfigTemplate<Settings> {
    }
    [System.Serializable]
    public class Settings {
        public List<Block> blocks;
    }

    void Awake() {
        LevelManager.OnLevelUpdated += OnLevelUpdated;
        GameCycle.OnGameLoaded += OnGameLoaded;
        
        worldsManager = GameManager.WorldsManager;
        distancePortalMovement = GameManager.Player.Ai.portalBehaviour;
        distanceMonitor = GameManager.Player.DistanceMonitor;
        distancePortalMovement.OnDistancePortalMovementBegin += OnDistancePortalMovementBegin;
        distancePortalMovement.OnDistancePortalMovementEnd += OnDistancePortalMovementEnd;

        honeycomb = (UpgradableItem)Inventory.GetItem("honeycomb");
        
        collectiblesManager = GameManager.CollectiblesManager;
    }

    /// <summary>
    /// Order matters: the block list must be set before spawning, and Spawner.Clean clears the
    /// previous run before the starting block appears at the origin. The starting block keeps its
    /// prefab as BlockTemplate so side blocks can copy it.
    /// </summary>
    void Initialize() {
        FirstPopulate = true;
        OnLevelUpdated(Level.Easy);

        // Stating the block registry
        Spawner.Clean();
        // Spawning the initial block and configuring the blocks prefab of the block created
        Block prefab = initialBlocks[UnityEngine.Random.Range(0, initialBlocks.Count)];
        Block block = Spawn(prefab, Vector3.zero);
        block.BlockTemplate = prefab;

        //get upgrade hive portal level
        UpgradableItem hivePortalUpgradableItem = (UpgradableItem)Inventory.GetItem("hivePortal");
        // A missing hivePortal item counts as level 0, the first entry of
        // spawnHivePortalProbabilities.
        upgradeHivePortalLevel = hivePortalUpgradableItem != null ? hivePortalUpgradableItem.Level : 0;

        //Get distance callback
        if (!isListeningDistance) {
            distanceMonitor.OnDistanceUpdated += OnDistanceUpdated;
            isListeningDistance = true;
        }

        mustSpawnHivePortal = false;

        FirstPopulate = false;

        honeyCombUpgradeLevel = honeycomb != null ? honeycomb.Level : 0;
    }

    void OnDestroy() {
        LevelManager.OnLevelUpdated -= OnLevelUpdated;
        GameCycle.OnGameLoaded -= OnGameLoaded;

        distancePortalMovement.OnDistancePortalMovementBegin -= OnDistancePortalMovementBegin;
        distancePortalMovement.OnDistancePortalMovementEnd -= OnDistancePortalMovementEnd;
        if (isListeningDistance) {
            distanceMonitor.OnDistanceUpdated -= OnDistanceUpdated;
        }
    }

    /// <summary>
    /// Keeps a reference to the settings list for that level; the next forward block draws from it.
    /// </summary>
    private void OnLevelUpdated(Level level) {
        currentBlocksList = config.GetSettings(level).blocks;
    }

    private void OnGameLoaded() {
        Initialize();
    }

    /// <summary>
    /// Stops counting while the portal moves the player, and clears the count so that stretch does
    /// not bring the next roll closer.
    /// </summary>
    private void OnDistancePortalMovementBegin(float time) {
        distanceMonitor.OnDistanceUpdated -= OnDistanceUpdated;
        isListeningDistance = false;
        currentDistanceFromHivePortal = 0;
    }

    private void OnDistancePortalMovementEnd() {
        if (!isListeningDistance) {
            distanceMonitor.OnDistanceUpdated += OnDistanceUpdated;
            isListeningDistance = true;
        }
    }

    private void OnDistanceUpdated(int newDistance) {
        // The received distance value is not used; each call adds one. Example: with the default
        // 150 and a level probability of 0.3, the 151st call draws, say, 0.2, which is below 0.3,
        // so the next forward block gets a hive portal; the count restarts either way.
        currentDistanceFromHivePortal++;

        if (currentDistanceFromHivePortal > distanceToHivePortal) {
            float f = UnityEngine.Random.Range(0.0f, 1.0f);
            if (f < spawnHivePortalProbabilities[upgradeHivePortalLevel]) {
                mustSpawnHivePortal = true;
            }
            currentDistanceFromHivePortal = 0;
        }
    }

    /// <summary>
    /// "Front" builds ahead, "Right" builds to the right, and any other value builds to the left.
    /// Front blocks pick a random template and carry pending spawns; side blocks reuse the source's
    /// template and become its linked neighbour.
    /// </summary>
    public void CreateNewBlock(Block _comingFromBlock, string _direction) {
        //Apagando os dados do template e do novo bloco
        template = null;
        newBlock = null;

        if (_direction == "Front") {
            template = currentBlocksList[UnityEngine.Random.Range(0, currentBlocksList.Count)];
            newBlock = Spawn(template, _comingFromBlock.Front, true);

            if (collectiblesManager.ShouldSpawnCollectible) {
                newBlock.SpawnCollectible();
                // Each pending flag is cleared right after use, so only one block receives each
                // spawn.
                collectiblesManager.ShouldSpawnCollectible = false;
            }
            
            if (worldsManager.MustSpawnPortal) {
                newBlock.SpawnWorldPortal();
                worldsManager.MustSpawnPortal = false;
            }

            if (mustSpawnHivePortal) {
                newBlock.SpawnHivePortal();
                mustSpawnHivePortal = false;
            }

            // Marks the source so its forward slot counts as filled; side blocks copy this mark
            // from their source.
            _comingFromBlock.AlreadyHaveNext = true;
            newBlock.BlockTemplate = template;
        } else {
            template = _comingFromBlock.BlockTemplate;
            if (template == null) {
                Debug.LogError(_comingFromBlock.name + "\'s BlockTemplate is empty. Have you left a block in the scene?");
                return;
            }

            Vector3 currentPosition = _comingFromBlock.Position;

            if (_direction == "Right") {
                // The offset is twice the source's RightPosition.x less blockAdjustPositionX.
                // Example: a source at x 0 with RightPosition.x 3 and the default 0.2 gives x 5.8.
                Vector3 newPosition = new Vector3(currentPosition.x + _comingFromBlock.RightPosition.x*2 - blockAdjustPositionX, currentPosition.y, currentPosition.z);
                newBlock = Spawn(template, newPosition, true);

                //ensure only - to prevent the player from backing to the last track
                _comingFromBlock.RightCollider.enabled = false;
                // Disabling the two colliders on the shared edge keeps the player from moving back
                // across it.
                newBlock.LeftCollider.enabled = false;

                //unmount whatever is at the left of the _comingFromBlock
                RemoveOnlyTheBlock(_comingFromBlock.LeftBlock);

                //mount 
                _comingFromBlock.RightBlock = newBlock;
                // The old left neighbour has just been removed, so the source keeps at most one
                // side neighbour; links are set both ways so either block can reach the other.
                newBlock.LeftBlock = _comingFromBlock;
                newBlock.AlreadyHaveNext = _comingFromBlock.AlreadyHaveNext;
                newBlock.BlockTemplate = template;
            } else {
                // Mirror of the right case, with the adjustment added instead. Example: a source
                // at x 0 with LeftPosition.x -3 gives x -5.8.
                Vector3 newPosition = new Vector3(currentPosition.x + _comingFromBlock.LeftPosition.x*2 + blockAdjustPositionX, currentPosition.y, currentPosition.z);
                newBlock = Spawn(template, newPosition, true);

                 //ensure only - to prevent the player from backing to the last track
                _comingFromBlock.LeftCollider.enabled = false;
                newBlock.RightCollider.enabled = false;

                //unmount whatever is at the right of the _comingFromBlock
                RemoveOnlyTheBlock(_comingFromBlock.RightBlock);

                //mount
                _comingFromBlock.LeftBlock = newBlock;
                newBlock.RightBlock = _comingFromBlock;
                newBlock.AlreadyHaveNext = _comingFromBlock.AlreadyHaveNext;
                newBlock.BlockTemplate = template;
            }
        }

        // Each created block, forward or side, rolls once for a honeycomb.
        float probability = UnityEngine.Random.Range(0.0f, 1.0f);
        if (probability < spawnHoneyCombProbabilities[honeyCombUpgradeLevel]) {
            newBlock.SpawnHoneyComb();
        }

        if (OnCreateNewBlock != null) {
            OnCreateNewBlock();
        }
    }

    /// <summary>
    /// Detaches a block from both neighbours before removing it: each neighbour gets back its
    /// collider on that edge and loses its link, so it can take a new neighbour. A null argument
    /// does nothing.
    /// </summary>
    private void RemoveOnlyTheBlock(Block _blockToRemove) {
        if (_blockToRemove == null) {
            return;
        }

        if (_blockToRemove.RightBlock != null) {
            _blockToRemove.RightBlock.LeftCollider.enabled = true;
            _blockToRemove.RightBlock.LeftBlock = null;
        }

        if (_blockToRemove.LeftBlock != null) {
            _blockToRemove.LeftBlock.RightCollider.enabled = true;
            _blockToRemove.LeftBlock.RightBlock = null; 
        }

        _blockToRemove.RightBlock = null;
        _blockToRemove.LeftBlock = null;

        _blockToRemove.RemoveMe();
    }

    /** Duplicates the blocks prefab in the position specified (_position). */
    private Block Spawn(Block prefab, Vector3 _position, bool _createOnDemand = false) {
        // Returns null when the prefab is null or the spawner yields no object.
        if (prefab == null) {
            Debug.LogError("Spawn didn't receive a Block");
            return null;
        }
        
        // Creating a block instance
        GameObject blockTemp = Spawner.Spawn(prefab.gameObject, _position, Quaternion.identity, _createOnDemand);
        // Ensurance block trigger
        if (blockTemp == null) {
            return null;
        }
        return blockTemp.GetComponent<Block> (); // Return the block component :D
    }

    /// <summary>
    /// True only while Initialize runs.
    /// </summary>
    public bool FirstPopulate {
        get { return firstPopulate; }
        set { firstPopulate = value; }
    }
}
