/*
 * Decides when the next story collectible appears. Once the player has covered the distance listed
 * for it, counted in distance updates, it raises a flag that BlockManager reads when making a
 * forward block. The target is the one after the saved Profile.CurrentCollectible; collecting it
 * saves its index, stops counting and may end the story. After a collectible has been created in a
 * run, later ones use distanceAfterFirstShown. The menu shows one object per collected item.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

using Random = UnityEngine.Random;


public class CollectiblesManager : MonoBehaviour {
    public int distanceAfterFirstShown; // distance in blocks for first collectible spawn
    public List<int> distances; //list of distances for each collectible acording to profile.currentCollectible
    public List<GameObject> menuCollectibles;

    private int accumulatedDistance = 0;
    private bool shouldSpawnCollectible = false;
    private bool gotCollectible;
    private int currentCollectible = 0;
    private bool AlreadyIsListening;
    private bool collectibleCreated = false;
    private Player player;
    private PermanentItem thekla;

    public int CurrentCollectible {
        get { return currentCollectible; }
    }

    public bool ShouldSpawnCollectible {
        // Reads false for the rest of the run once the collectible has been picked up.
        get { return shouldSpawnCollectible && !gotCollectible; }
        set {
            // Past index 5, the setter forces the flag off while the thekla item exists and has
            // not been bought.
            if (currentCollectible > 5 && thekla != null && !thekla.Purchased) {
                shouldSpawnCollectible = false;
                return;
            }

            shouldSpawnCollectible = value;
        }
        
    }

    public bool CollectedCollectible {
        get { return gotCollectible; }
    }

    public int RemainingCollectibles {
        // Example: with 8 distances and a saved collectible of 2, items 0 to 2 are collected and 5
        // remain.
        get { return distances.Count - (Profile.CurrentCollectible+1); }
    }

    public event Action<int> OnGotCollectible;
    public event Action OnAllCollected;

    public static int distanciaAcumulada;

    // TEST: force a collectible spawn
    void Update(){
        // Setting the field directly skips the thekla check in the setter.
        if (Input.GetKeyDown(KeyCode.Alpha1)){
            shouldSpawnCollectible = true;
        }
        distanciaAcumulada = accumulatedDistance;
    }

    void Awake() {
        player = GameManager.Player;
        thekla = (PermanentItem)Inventory.GetItem("thekla");

        GameCycle.OnMenuCalled += OnMenuCalled;
        GameCycle.OnGameLoaded += OnGameLoaded;
        GameCycle.OnGameUnloaded += OnGameUnloaded;

        accumulatedDistance = 0;
        collectibleCreated = false;
        ShouldSpawnCollectible = false;
        AlreadyIsListening = false;
    }

    void Initialize() {
        accumulatedDistance = 0;
        collectibleCreated = false;
        shouldSpawnCollectible= false;
        // The target is the next unsaved index: a saved -1 gives 0, and a saved 2 gives 3.
        currentCollectible = Profile.CurrentCollectible + 1;

        // Leaves without subscribing when the target has no distance, so the handler never indexes
        // past the end of distances.
        if (currentCollectible < 0 || currentCollectible >= distances.Count) {
            Debug.Log("CurrentCollectible don't have a distance, you collected all collectibles: " + currentCollectible);
            return;
        }

        if (!AlreadyIsListening) {
            player.DistanceMonitor.OnDistanceUpdated += OnPlayerDistanceUpdated;
            AlreadyIsListening = true;
        }
    }

    // Destructor
    void OnDestroy() {
        if (player != null) {
            player.DistanceMonitor.OnDistanceUpdated -= OnPlayerDistanceUpdated;
            AlreadyIsListening = false;
        }

        GameCycle.OnMenuCalled -= OnMenuCalled;
        GameCycle.OnGameLoaded -= OnGameLoaded;
        GameCycle.OnGameUnloaded -= OnGameUnloaded;
    }
    

    // Listeners: Blocks
    private void OnPlayerDistanceUpdated(int playerDistance) {
        // While a spawn is pending the count stops; it restarts only from CollectibleCreated.
        if (shouldSpawnCollectible) {
            return;
        }

        accumulatedDistance++;
        // Example: a distances[3] of 40 means the 40th update after load raises the flag; after a
        // creation, distanceAfterFirstShown applies instead.
        float distance = collectibleCreated ? distanceAfterFirstShown : distances[currentCollectible];
        if (accumulatedDistance >= distance) { //block
            shouldSpawnCollectible = true;
        }
    }

    private void OnGameLoaded() {
        gotCollectible = false;
        //verify if collects all collectibles
        if (currentCollectible >= distances.Count) {
            return;
        }

        Initialize();
    }

    private void OnMenuCalled() {
        SpawnMenuCollectibles();
    }

     private void OnGameUnloaded() {
        player.DistanceMonitor.OnDistanceUpdated -= OnPlayerDistanceUpdated;
        AlreadyIsListening = false;
    }

    public void GotCollectible() {
        Debug.Log("GotCollectible");
        if (OnGotCollectible != null) {
            OnGotCollectible(currentCollectible);
        }
        // Saving this index moves the next Initialize on to the following collectible.
        Profile.CurrentCollectible = currentCollectible;
        gotCollectible = true;
        shouldSpawnCollectible = false;
        player.DistanceMonitor.OnDistanceUpdated -= OnPlayerDistanceUpdated;
        AlreadyIsListening = false;

        // Only the last index of distances marks the story end.
        if (currentCollectible == distances.Count - 1) {
            Profile.SeeStoryEnd = true;
            if (OnAllCollected != null) {
                OnAllCollected();
            }
        }
    }

    public void CollectibleCreated() {
        // Called once a block has placed the collectible, restarting the count toward the next
        // one.
        accumulatedDistance = 0;
        collectibleCreated = true;
        shouldSpawnCollectible = false;
    }

    private void SpawnMenuCollectibles() {
        int currentCollectible = Profile.CurrentCollectible;
        for (int i = 0; i < menuCollectibles.Count; i++) {
            // Objects with an index up to the saved one are shown: with a saved 2 the first three
            // are active, and with -1 none are.
            menuCollectibles[i].SetActiveRecursively(i <= currentCollectible);
        }
    }
    
}
