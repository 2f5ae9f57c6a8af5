using System;
using UnityEngine;

/// <summary>
/// The honey meter (a 0..1 fraction that drains while the bee flies and refills on pickups) and the
/// honey collected in this run.
/// </summary>
public class HoneyMonitor : MonoBehaviour
{
	public event Action<float> OnHoneyUpdated;
	public event Action<float> OnHoneyRecovered;
	public event Action<HoneyEventArg> OnHoneyCollected;
	public event Action OnLowHoney;
	public event Action OnLeaveLowHoney;
	public event Action OnEmptyHoney;

	// Seconds a full meter lasts at honeyMeter level 0, and the seconds each level adds.
	public float fullMeterTime = 20f;
	public float fullMeterTimePerLevel = 10f;
	public float lowHoney = 0.25f;
	public float honeyRefill = 0.05f;
	public float honeycombRefill = 0.3f;

	private Player player;
	private float honey = 1f;
	private float drainPerSecond;
	private bool low;

	public int CollectedHoney { get; private set; }

	void Awake()
	{
		player = GameManager.Player;
		GameCycle.OnGameLoaded += OnGameLoaded;
	}

	void OnDestroy()
	{
		GameCycle.OnGameLoaded -= OnGameLoaded;
	}

	void Update()
	{
		if (!player.Ai.flyBehaviour.enabled || honey <= 0f || Time.deltaTime <= 0f)
			return;
		SetHoney(honey - drainPerSecond * Time.deltaTime, false);
	}

	public void CollectHoney(int amount)
	{
		Collect(amount, false, honeyRefill);
	}

	public void CollectHoneycomb(int amount)
	{
		Collect(amount, true, honeycombRefill);
	}

	internal void Refill()
	{
		SetHoney(1f, false);
	}

	private void OnGameLoaded()
	{
		UpgradableItem meter = (UpgradableItem)Inventory.GetItem("honeyMeter");
		int level = meter != null ? meter.Level : 0;
		drainPerSecond = 1f / (fullMeterTime + level * fullMeterTimePerLevel);
		CollectedHoney = 0;
		Refill();
	}

	private void Collect(int amount, bool isHoneyComb, float refill)
	{
		if (GameManager.PurchaseDoubleHoney())
			amount *= 2;
		CollectedHoney += amount;
		SetHoney(honey + refill, true);
		if (OnHoneyCollected != null)
			OnHoneyCollected(new HoneyEventArg(amount, isHoneyComb));
	}

	// A refill is announced as recovered before the update, so the HUD animates the bar.
	private void SetHoney(float value, bool recovered)
	{
		honey = Mathf.Clamp01(value);
		if (recovered && OnHoneyRecovered != null)
			OnHoneyRecovered(honey);
		if (OnHoneyUpdated != null)
			OnHoneyUpdated(honey);
		if (!low && honey < lowHoney)
		{
			low = true;
			if (OnLowHoney != null)
				OnLowHoney();
		}
		else if (low && honey >= lowHoney)
		{
			low = false;
			if (OnLeaveLowHoney != null)
				OnLeaveLowHoney();
		}
		if (honey <= 0f && OnEmptyHoney != null)
			OnEmptyHoney();
	}
}
