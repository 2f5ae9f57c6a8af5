/*
 * Tracks distance accumulated across runs toward goal. Each distance update adds the change since
 * the previous update to val, and completion fires once val reaches goal. Progress is written to
 * the save data under "Value" and read back in Restore. lastDistance is cleared on disable, so the
 * first update of the next run counts in full.
 */
using UnityEngine;

public class GardenMarathon : Mission
{
    public int goal;

    private int val;
    private int lastDistance;

    #region Mono
    void OnEnable()
    {
        GameManager.Player.DistanceMonitor.OnDistanceUpdated += OnDistanceUpdated;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        if (GameManager.Player && GameManager.Player.DistanceMonitor)
            GameManager.Player.DistanceMonitor.OnDistanceUpdated -= OnDistanceUpdated;
        lastDistance = 0;
    }
    #endregion

    #region Private
    private void OnDistanceUpdated(int distance)
    {
        // Only the delta is added. Updates of 10 then 25 add 10 and 15, leaving val at 25; after a
        // disable resets lastDistance, an update of 5 adds 5 more.
        val += distance - lastDistance;
        lastDistance = distance;
        if (val >= goal)
            OnCompleted();
    }
    #endregion

    #region Protected
    #endregion

    #region Public
    public override Mission.Data Save()
    {
        return new Mission.Data(id, completed, new System.Collections.Generic.Dictionary<string, string> { { "Value", val.ToString() } });
    }

    public override void Restore(Mission.Data data)
    {
        base.Restore(data);
        val = int.Parse(data.Attributes["Value"]);
    }
    #endregion

    #region Get/Set
    protected override void UpdateDescriptionReplaces()
    {
        base.UpdateDescriptionReplaces();
        descriptionReplaces.Add("#value", goal.ToString());
    }

    protected override string GetMissionCounter()
    {
        return base.GetMissionCounter() + val.ToString() + " / " + goal.ToString();
    }
    #endregion
}
