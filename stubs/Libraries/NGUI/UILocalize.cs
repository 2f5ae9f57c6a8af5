// Stand-in for NGUI 2.x UILocalize: puts the text for its key on the UILabel of its object.
using UnityEngine;

public class UILocalize : MonoBehaviour
{
	public string key;

	bool mStarted;

	void OnEnable()
	{
		if (mStarted)
		{
			Localize();
		}
	}

	void Start()
	{
		mStarted = true;
		Localize();
	}

	public void Localize()
	{
		UILabel label = GetComponent<UILabel>();
		if (label == null)
		{
			return;
		}
		label.text = Localization.instance.Get(key);
	}
}
