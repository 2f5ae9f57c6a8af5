/*
 * Completes when a single reported distance reaches goal. val simply mirrors the latest distance
 * instead of accumulating, and the counter text shows it against goal.
 */
using UnityEngine;

public class GardenWalk : Mission
{
    public int goal;

    private int val;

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
    }
    #endregion

    #region Private
    private void OnDistanceUpdated(int distance)
    {
        // This overwrites rather than sums: distances of 30 then 12 leave val at 12, so progress
        // does not carry between runs.
        val = distance;
        if (distance >= goal)
            OnCompleted();
    }
    #endregion

    #region Protected
    #endregion

    #region Public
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
