/*
 * Chooses which child Mission components are active during a game and persists their progress to
 * Missions.xml. Awake indexes every child Mission by ID, orders the playable set by the
 * inspector's ID list, disables them all and restores saved state. GameCycle events then drive a
 * cycle. On load or menu the active slots are refilled and initialized; on game init they are
 * enabled; on game finish they are disabled, refilled and saved. Missions report completion
 * through OnCompleted and OnPartialCompleted, which only relay to the static events.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

public class MissionManager : MonoBehaviour {

    public static event System.Action<Mission> OnMissionCompleted;
    public static event System.Action<Mission> OnPartialMissionCompleted;

    /// <summary>
    /// XML save record. Every instance uses the same file name, so Load, Save and Clear all address
    /// one file.
    /// </summary>
    public class Data : PersistentData {
        private static string fileName = "Missions.xml";

        public List<Mission.Data> missions;

        public Data() : base(fileName) {
            missions = new List<Mission.Data>();
        }
        public Data(List<Mission.Data> missions) : base(fileName) {
            this.missions = missions;
        }

        public static Data Load() {
            Data data = (Data)new Data().ReadXML();
            // A null result from ReadXML falls back to an empty mission list.
            return data ?? new Data();
        }

        public static void Save(List<Mission.Data> missions) {
            new Data(missions).WriteXML();
        }
        public static void Clear() {
            new Data().DeleteXML();
        }
    }

    // Public.
    public int maxActiveMissions = 3;
    /// <summary>
    /// Ordered mission IDs; this order decides which eligible missions fill empty slots first.
    /// </summary>
    public List<string> missions;
    /// <summary>
    /// When false, Awake skips restoring saved progress.
    /// </summary>
    public bool load = true;

    public int missionNoviceReward = 1;
    public int missionRegularReward = 2;
    public int missionAdvancedReward = 3;
    public int missionExpertReward = 4;
    public int missionMasterReward = 5;

    // Private.
    Dictionary<string, Mission> missionDictionary;
    List<Mission> activeMissions;
    List<Mission> allMissions;

    public static List<Mission> AllMissions {
        get {
            if (Instance == null) return new List<Mission>();
            return Instance.allMissions;
        }
    }

    public static List<Mission> ActiveMissions {
        get {
            if(Instance == null) return new List<Mission>();
            return Instance.activeMissions;
        }
    }


    static MissionManager _instance;
    public static MissionManager Instance {
        get {
            if(_instance == null) {
                _instance = (MissionManager)FindObjectOfType(typeof(MissionManager));
            }
            return _instance;
        }
    }

    void Awake() {
        _instance = this;

        List<Mission> m = GetComponentsInChildren<Mission>().ToList();
        m.ForEach(e => e.enabled = false);
        // Duplicate IDs among child missions make ToDictionary throw.
        missionDictionary = m.ToDictionary(mission => mission.ID, mission => mission);

        allMissions = new List<Mission>();
        foreach(string mission in missions) {
            // An ID with no matching child Mission throws KeyNotFoundException here.
            allMissions.Add(missionDictionary[mission]);
        }
        allMissions.ForEach(e => e.enabled = false);

        // Runs after the dictionary is built, because restoring looks missions up by ID.
        Load();

        GameCycle.OnGameLoaded += OnGameLoaded;
        GameCycle.OnGameInit += OnGameInit;
        GameCycle.OnMenuCalled += OnMenuCalled;
        GameCycle.OnGameFinished += OnGameFinished;
    }

    void SelectActiveMissionsAndInitialize() {
        UpdateActiveMissions();
        foreach(Mission m in activeMissions) {
            // Unity's implicit bool skips null entries, as well as components that have been
            // destroyed.
            if(m) m.Init();
        }
    }

    void OnDestroy() {
        GameCycle.OnGameLoaded -= OnGameLoaded;
        GameCycle.OnGameInit -= OnGameInit;
        GameCycle.OnMenuCalled -= OnMenuCalled;
        GameCycle.OnGameFinished -= OnGameFinished;
    }

    public static int getMissionRewardValue(Mission mission) {
        if(Instance == null) return 0;
        // Maps rank to the inspector reward value; an unlisted rank gives 0.
        switch(mission.level) {
            case Mission.Rank.Novice:
                return Instance.missionNoviceReward;
            case Mission.Rank.Regular:
                return Instance.missionRegularReward;
            case Mission.Rank.Advanced:
                return Instance.missionAdvancedReward;
            case Mission.Rank.Expert:
                return Instance.missionExpertReward;
            case Mission.Rank.Master:
                return Instance.missionMasterReward;
            default:
                return 0;
        }
    }

    public static void OnCompleted(Mission mission) {
        if(Instance == null) return;
        if(OnMissionCompleted != null) OnMissionCompleted(mission);
    }

    public static void OnPartialCompleted(Mission mission) {
        if(Instance == null) return;
        if(OnPartialMissionCompleted != null) OnPartialMissionCompleted(mission);
    }

    void UpdateActiveMissions() {
        // Initialize active missions.
        if(activeMissions == null) activeMissions = new List<Mission>();

        // Check data initialization.
        if(missions == null || missions.Count == 0) {
            print("[MissionManager] Data not loaded.");
            return;
        }

        // Put all active mission on active mission list.
        int needToBeFilled = 0;
        // Slot i keeps its previous mission only while that mission is present, unfinished and
        // still completable. Every other slot counts toward needToBeFilled.
        Mission[] newActiveMissions = new Mission[maxActiveMissions];
        for(int i = 0; i < maxActiveMissions; i++) {
            if(activeMissions.Count > 0 &&
                activeMissions.Count > i && // Check active missions indexes.
                activeMissions[i] != null && // Check active missions are null.
               !activeMissions[i].Completed && // Check active missions are completed.
                activeMissions[i].CanBeCompleted) { // Check if the mission can be completed.
                newActiveMissions[i] = activeMissions[i];
            }
            else {
                needToBeFilled++;
            }
        }

        // Get inactive missions if needed.
        List<Mission> eligibles = new List<Mission>();
        if(needToBeFilled > 0) {
            foreach(Mission m in allMissions) {
                // Candidates follow allMissions order and skip anything in the previous active
                // list, so a mission dropped from a slot in this pass is not picked back for it.
                // The scan stops once it has one candidate per empty slot.
                if(m.Completed ||
                   !m.CanBeCompleted ||
                    activeMissions.Contains(m)) continue;
                eligibles.Add(m);
                if(eligibles.Count >= needToBeFilled) break;
            }
        }

        int j = 0;
        for(int i = 0; i < maxActiveMissions; i++) {
            if(newActiveMissions[i] != null) continue;
            // Fills empty slots in order with the candidates. Example with 3 slots, previous [A
            // done, B, C] and first eligible D: slot 0 is empty, D is picked, and the result is
            // [D, B, C]. Slots left without a candidate stay null.
            newActiveMissions[i] = (eligibles.Count > j ? eligibles[j] : null);
            j++;
        }

        // Build the active mission list for gameplay.
        activeMissions = newActiveMissions.ToList();

        // Nulls are removed, so the list can be shorter than maxActiveMissions, and a surviving
        // mission's index can shift on the next pass.
        activeMissions.RemoveAll((Mission item) => { return (item == null); });
    }

    void OnGameInit() {
        foreach(Mission m in activeMissions) {
            if(m) {
                m.enabled = true;
            }
        }
    }

    void OnGameLoaded() {
        SelectActiveMissionsAndInitialize();
    }

    void OnMenuCalled() {
        SelectActiveMissionsAndInitialize();
    }

    void OnGameFinished() {
        foreach(Mission m in activeMissions) {
            if(m) {
                m.enabled = false;
            }
        }
        // Refilled before saving, but newly chosen missions are not initialized here; that waits
        // for the next OnGameLoaded or OnMenuCalled.
        UpdateActiveMissions();
        Save();   
    }

    // Mission data.
    void Load() {
        if(!load) return;

        Data data = Data.Load();

        List<Mission.Data> d = data.missions;

        foreach(Mission.Data m in d) {
            // A saved ID with no matching child Mission is skipped, so old saves still load.
            Mission mission;
            if(missionDictionary.TryGetValue(m.ID, out mission)) mission.Restore(m);
        }
    }

    public void Save() {
        List<Mission.Data> d = new List<Mission.Data>();
        // Saves every child mission in the dictionary, including any whose ID is not listed in
        // missions.
        foreach(Mission m in missionDictionary.Values) {
            d.Add(m.Save());
        }
        Data.Save(d);
    }

    public void Clear() {
        // Deletes the save file only; in-memory mission state is left unchanged.
        Data.Clear();
    }
}
