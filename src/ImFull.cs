/*
 * Counts consecutive distance updates without any honey collected, completing once the streak
 * reaches goal. Any honey pickup, whatever its amount or type, resets the streak to zero. Enabling
 * and menu calls reset it as well, so only an uninterrupted stretch within one run counts.
 */
using UnityEngine;

public class ImFull : Mission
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
        val = 0;
        GameManager.Player.HoneyMonitor.OnHoneyCollected += OnHoneyCollected;
        GameManager.Player.DistanceMonitor.OnDistanceUpdated += OnDistanceUpdated;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        if (GameManager.Player && GameManager.Player.HoneyMonitor)
            GameManager.Player.HoneyMonitor.OnHoneyCollected -= OnHoneyCollected;
        if (GameManager.Player && GameManager.Player.DistanceMonitor)
            GameManager.Player.DistanceMonitor.OnDistanceUpdated -= OnDistanceUpdated;
    }

    protected void OnDestroy()
    {
        GameCycle.OnMenuCalled -= OnMenuCalled;
    }
    #endregion

    #region Private
    private void OnDistanceUpdated(int distance)
    {
        // Each update adds one whatever the distance value. With goal 3, three updates in a row
        // complete it, but a pickup after the second restarts the count from zero.
        val++;
        if (val >= goal)
            OnCompleted();
    }

    private void OnHoneyCollected(HoneyEventArg honeyArg)
    {
        val = 0;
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
