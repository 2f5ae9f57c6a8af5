// Stand-in for NGUI 2.x UILabel: a widget showing a text.
public class UILabel : UIWidget
{
	string mText = "";

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}
}
