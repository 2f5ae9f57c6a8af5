// Stand-in for NGUI 2.x UILabel: a widget showing a text.
using UnityEngine;
public class UILabel : UIWidget
{
	[SerializeField] string mText = "";

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}
}
