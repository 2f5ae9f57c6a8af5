using UnityEngine;

/// <summary>
/// Camera utility: turns its camera to look at a point over a given time.
/// </summary>
public class CameraHelper : MonoBehaviour
{
	private Quaternion fromRotation;
	private Quaternion toRotation;
	private float duration;
	private float elapsed;
	private bool turning;

	public void LookAt(Vector3 target, float time)
	{
		fromRotation = transform.rotation;
		toRotation = Quaternion.LookRotation(target - transform.position);
		duration = time;
		elapsed = 0f;
		turning = true;
	}

	void Update()
	{
		if (!turning)
			return;
		elapsed += Time.deltaTime;
		float t = Mathf.Clamp01(elapsed / duration);
		transform.rotation = Quaternion.Slerp(fromRotation, toRotation, t);
		turning = t < 1f;
	}
}
