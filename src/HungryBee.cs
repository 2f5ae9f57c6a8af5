/*
 * Counts distance updates received while honey is low, completing once that count reaches goal.
 * Honey updates set the low flag, and each distance update adds one only while the flag is set.
 * The count therefore measures updates, not distance travelled. val is zeroed in Awake, on enable
 * and on menu calls, and the flag is cleared on disable.
 */
using UnityEngine;

public class HungryBee : Mission
{
    public int goal;

    private int val;
    private bool isLowHoney;

    /// <summary>
    /// Honey amounts strictly below this value count as low; an amount of exactly 0.3 does not.
    /// </summary>
    private float minHoney = 0.3f;

    #region Mono
    protected override void Awake()
    {
        val = 0;
        base.Awake();
        GameCycle.OnMenuCalled += OnMenuCalled;
    }

    void OnEnable()
    {
        GameManager.Player.DistanceMonitor.OnDistanceUpdated += OnDistanceUpdated;
        GameManager.Player.HoneyMonitor.OnHoneyUpdated += OnHoneyUpdated;
        val = 0;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        if (GameManager.Player && GameManager.Player.DistanceMonitor)
            GameManager.Player.DistanceMonitor.OnDistanceUpdated -= OnDistanceUpdated;

        if (GameManager.Player && GameManager.Player.HoneyMonitor)
            GameManager.Player.HoneyMonitor.OnHoneyUpdated -= OnHoneyUpdated;

        isLowHoney = false;
    }

    protected void OnDestroy()
    {
        GameCycle.OnMenuCalled -= OnMenuCalled;
    }
    #endregion

    #region Private
    private void OnDistanceUpdated(int distance)
    {
        // Distance updates that arrive before any honey update see the flag as false, so nothing
        // is counted until a low reading is reported.
        if (!isLowHoney)
            return;

        val++;
        if (val >= goal)
            OnCompleted();
    }

    private void OnHoneyUpdated(float amount)
    {
        isLowHoney = amount < minHoney;
    }

    private void OnEvent()
    {
        val++;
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
