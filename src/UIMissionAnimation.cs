/*
 * Plays the mission panel. Update rebuilds three mission rows from the prefab, fills them with the
 * old missions, marks the completed ones and stores the new mission list. Animate fades in the
 * completed marks, toggles the completed rows, swaps in the replacement missions and toggles them
 * again, then sets Done after a final wait. Skip jumps to the end state with tweens stopped.
 * Update must run before Animate or Skip, because both read the rows and newMissions that it sets.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using System.Linq;

[System.Serializable]
public class UIMissionAnimation : IUIAnimation
{
    public UIMission missionPrefab;
    public Transform missionsParent;

    private List<UIMission> missions;
    private List<Mission> newMissions;

    public IUIAnimation Update(List<Mission> oldMissions, List<Mission> newMissions)
    {
        ResetMissions();
        // There are always three rows, so more than three old missions would index past the list;
        // with fewer, the remaining rows are hidden.
        for (int i = 0; i < oldMissions.Count; i++)
        {
            missions[i].Mission = oldMissions[i];
            missions[i].completed.alpha = oldMissions[i].Completed ? 1f : 0f;
        }

        for (int i = oldMissions.Count; i < missions.Count; i++)
        {
            missions[i].HideMission();
        }

        this.newMissions = newMissions;
        // With no completed mission the step starts out done, because there is nothing to animate.
        done = !CompletedAMission(oldMissions);

        return this;
    }

    public override IEnumerator Animate ()
    {

        for (int i = 0; i < missions.Count; i++)
        {
            
            var ui = missions [i];
            if (!ui.Mission)
                continue;

            if (!ui.Mission.Completed)
                continue;

            ui.completed.SendMessage ("Play", true, SendMessageOptions.DontRequireReceiver);
        }
        
        // Waits 0.8 seconds for the completed marks to fade in before the rows are toggled.
        yield return new WaitForSeconds(0.8f);
        var notCompleted = new List<Mission> ();

        // Rows whose missions are still open are remembered so the replacement pass does not show
        // the same mission twice.
        for (int i = 0; i < missions.Count; i++)
        {
            var ui = missions[i];

            if (!ui.Mission)
                continue;

            if (!ui.Mission.Completed)
            {
                notCompleted.Add(ui.Mission);
                continue;
            }


            ui.SendMessage("Toggle", SendMessageOptions.DontRequireReceiver);
        }

        yield return new WaitForSeconds (1f);

        for (int i = 0; i < missions.Count; i++)
        {
            var ui = missions[i];
            if (!ui)
                continue;

            if (!ui.Mission)
                continue;

            if (!ui.Mission.Completed)
                continue;

            // Example: slot 0 is completed and slot 1 is not. If newMissions[0] is slot 1's
            // still-open mission, slot 0 gets null instead of a duplicate; an index past
            // newMissions also gives null.
            ui.Mission = i < newMissions.Count && !notCompleted.Contains(newMissions[i]) ? newMissions[i] : null;
            ui.SendMessage("Toggle", SendMessageOptions.DontRequireReceiver);
        }

        yield return new WaitForSeconds (1f);

        done = true;
    }

    public override void Skip()
    {
        for (int i = 0; i < missions.Count; i++)
        {
            var ui = missions[i];

            if (!ui.Mission)
                continue;

            // Stops the row's tween and resets it, and the row is put back at x zero after its
            // mission is swapped.
            ResetTweenPosition(ui);

            ui.Mission = i < newMissions.Count ? newMissions[i] : null;
            // Disabling the alpha tween leaves the completed mark at whatever alpha it has now.
            ui.completed.GetComponent<TweenAlpha>().enabled = false;
            
            TakeToTheStartingPosition(ui);
        }

        done = true;
    }

    private void ResetMissions()
    {
        if (missions == null)
            missions = new List<UIMission>();
        else
        {
            foreach (UIMission mission in missions)
            {
                GameObject.Destroy(mission.gameObject);
            }

            missions.Clear();
        }

        // i runs 1, 0, -1, which puts the rows at y 145, 0 and -145 from top to bottom.
        for (int i = 1; i >= -1; i--)
        {
            Transform m = ((GameObject)GameObject.Instantiate(missionPrefab.gameObject)).transform;
            m.parent = missionsParent;
            m.localScale = Vector3.one;
            m.localPosition = new Vector3(0f, i * 145, 0f);

            TweenPosition t = m.GetComponent<TweenPosition>();

            // Both tween endpoints take the row's own y, so the tween moves the row only along x
            // and z as set in the prefab.
            t.from = new Vector3(t.from.x, m.localPosition.y, t.from.z);
            t.to = new Vector3(t.to.x, m.localPosition.y, t.to.z);

            missions.Add(m.GetComponent<UIMission>());
        }
    }

    private void ResetTweenPosition(UIMission mission)
    {
        var t = mission.GetComponent<TweenPosition>();

        if (t)
        {
            t.Reset();
            t.enabled = false;
        }
    }

    private void TakeToTheStartingPosition(UIMission mission)
    {
        //fix position
        var missionPosition = mission.transform.localPosition;
        missionPosition.x = 0f;
        mission.transform.localPosition = missionPosition;
    }

    private bool CompletedAMission(List<Mission> missions)
    {
        foreach (Mission m in missions)
        {
            if (m.Completed)
                return true;
        }

        return false;
    }

}
