/*
 * Counts honeycomb pickups within a single run, reporting partial progress on each one until the
 * count reaches goal. Ordinary honey is ignored. The count is zeroed in Awake, on each enable and
 * on each menu call, and the static menu subscription lasts from Awake to OnDestroy.
 */
using UnityEngine;

public class Honeycombs : Mission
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
        // Non-honeycomb pickups return here, so they neither count nor trigger a partial-progress
        // notice.
        if (!honeyArg.IsHoneyComb)
            return;

        val ++;
        // Reaching goal exactly, for example the third comb with goal 3, takes the completed
        // branch.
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
        return base.GetMissionCounter() + val.ToString() + " / " + goal.ToString(); ;
    }
    #endregion
}
