/*
 * Sums the honey amounts collected within one run and reports partial progress until the sum
 * reaches goal, then completion. The count is zeroed in Awake, on every enable and on each menu
 * call, so it never spans runs. The static GameCycle subscription made in Awake is removed in
 * OnDestroy, while the honey subscription follows enable and disable.
 */
using UnityEngine;

public class GoShopping : Mission
{
    public int goal;

    private int val;

    #region Mono
    protected override void Awake()
    {
        val = 0;
        base.Awake();
        GameCycle.OnMenuCalled += OnMenuCalled;
    }

    void OnEnable()
    {
        GameManager.Player.HoneyMonitor.OnHoneyCollected += OnHoneyCollected;
        val = 0;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        if (GameManager.Player && GameManager.Player.HoneyMonitor)
            GameManager.Player.HoneyMonitor.OnHoneyCollected -= OnHoneyCollected;
    }

    protected void OnDestroy()
    {
        GameCycle.OnMenuCalled -= OnMenuCalled;
    }
    #endregion

    #region Private
    private void OnHoneyCollected(HoneyEventArg honeyArg)
    {
        // Each pickup adds its full Amount. Pickups of 3 and 4 against a goal of 5 report partial
        // progress, then completion.
        val += honeyArg.Amount;
        if (val < goal)
            OnPartialCompleted();
        else
            OnCompleted();
    }

    private void OnMenuCalled()
    {
        val = 0;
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
