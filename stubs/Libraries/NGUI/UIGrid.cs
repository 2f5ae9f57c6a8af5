// Stand-in for NGUI 2.x UIGrid: lays its active children out in rows of cells.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool repositionNow = false;

	bool mStarted;

	void Start()
	{
		mStarted = true;
		Reposition();
	}

	void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	// Like NGUI, a call before Start is done at the next Update.
	public void Reposition()
	{
		if (!mStarted)
		{
			repositionNow = true;
			return;
		}
		List<Transform> children = new List<Transform>();
		for (int i = 0; i < transform.GetChildCount(); i++)
		{
			Transform t = transform.GetChild(i);
			if (t.gameObject.activeInHierarchy)
			{
				children.Add(t);
			}
		}
		int x = 0;
		int y = 0;
		foreach (Transform t in children)
		{
			t.localPosition = new Vector3(cellWidth * x, -cellHeight * y, t.localPosition.z);
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				y++;
			}
		}
	}
}
