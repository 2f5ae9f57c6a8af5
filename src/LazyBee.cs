/*
 * Accumulates the distance covered by distance portals. The portal's Distance is added when each
 * portal movement begins, and partial progress is reported until the total reaches goal. The total
 * is never reset in this class.
 */
using UnityEngine;

public class LazyBee : Mission
{
    public int goal;

    private int val;

    #region Mono
    void OnEnable()
    {
        GameManager.Player.Ai.portalBehaviour.OnDistancePortalMovementBegin += OnDistancePortal;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        if (GameManager.Player && GameManager.Player.Ai && GameManager.Player.Ai.portalBehaviour)
            GameManager.Player.Ai.portalBehaviour.OnDistancePortalMovementBegin -= OnDistancePortal;
    }
    #endregion

    #region Private
    private void OnDistancePortal(float time)
    {
        // The amount is read from the portal behaviour when the event fires, and the time argument
        // is unused. Two portals of 100 add 200.
        val += GameManager.Player.Ai.portalBehaviour.Distance;
        if (val < goal)
            OnPartialCompleted();
        else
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
