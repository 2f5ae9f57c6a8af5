/*
 * Counts collectibles gathered, but caps the target at what can still be obtained: currentGoal is
 * the smaller of goal and the remaining collectibles plus those already counted. The cap is
 * computed once, on the first enable or description refresh, and is then latched by
 * currentGoalUpdated. val persists through Save/Restore and is not reset in this class.
 */
using UnityEngine;

public class HiddenGoods : Mission
{
    public int goal;

    private int currentGoal;
    private bool currentGoalUpdated;
    private int val;

    #region Get/Set
    public override bool CanBeCompleted
    {
        get
        {
            // The mission can only be completed while at least one collectible remains.
            return GameManager.CollectiblesManager.RemainingCollectibles > 0;
        }
    }
    #endregion


    #region Mono
    void OnEnable()
    {
        UpdateCurrentGoal();
        GameManager.CollectiblesManager.OnGotCollectible += OnGotCollectible;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        if (GameManager.CollectiblesManager)
            GameManager.CollectiblesManager.OnGotCollectible -= OnGotCollectible;
    }
    #endregion

    #region Private
    private void UpdateCurrentGoal()
    {
        if (currentGoalUpdated)
            return;

        // With goal 5, 3 remaining and val 1, currentGoal is min(5, 4) = 4. A restored val only
        // enters this cap if Restore runs before the first computation.
        currentGoal = Mathf.Min(goal, GameManager.CollectiblesManager.RemainingCollectibles + val);
        currentGoalUpdated = true;
    }

    private void OnGotCollectible(int collectible)
    {
        val++;
        if (val < currentGoal)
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
        val = int.Parse(data.Attributes["Value"]);
    }

    #endregion

    #region Get/Set
    protected override void UpdateDescriptionReplaces()
    {
        base.UpdateDescriptionReplaces();
        UpdateCurrentGoal();
        descriptionReplaces.Add("#value", currentGoal.ToString());
    }

    protected override string GetMissionCounter()
    {
        return base.GetMissionCounter() + val.ToString() + " / " + currentGoal.ToString();
    }
    #endregion
}
