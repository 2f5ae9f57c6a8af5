/*
 * Counts distance portal entries, one per movement start, and reports partial progress until the
 * count reaches goal. The count is stored in the save data under "Value" and read back in Restore,
 * so progress carries across sessions.
 */
using UnityEngine;

public class SecretPassage : Mission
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
        // Portal length and duration are ignored; every portal adds exactly one.
        val++;
        if (val < goal)
            OnPartialCompleted();
        else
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
        // int.Parse throws if the stored text is not an integer, and the dictionary indexer throws
        // if the "Value" key is absent.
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
