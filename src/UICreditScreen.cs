/*
 * Builds scrolling credits from a text asset, one label per non-blank line and one line step per
 * line, then sizes the scroller to match.
 */
using UnityEngine;

public class UICreditScreen : UIScreen
{

	public Camera guiCamera;
	public TextAsset credits;
	
	public UILabel normalText;
	public UILabel highlightedText;
	
	public Transform root;
	
	public float lineSpacing = 0.1f;

    void Start()
    {        
		string[] lines = credits.text.Split ('\n');

		float y = 0;	
		for (int i = 0; i < lines.Length; i++)
		{
			// Lines holding only spaces or carriage returns make no label, but y still steps down,
			// so blank lines keep their spacing.
			if (lines[i].Replace(" ", string.Empty).Replace("\r", string.Empty) != string.Empty)
			{
				bool highlighted = false;
				// A "#h " marker picks the highlighted template; the marker is removed from the
				// shown text.
				if (lines[i].Contains("#h "))
				{
					highlighted = true;
					lines[i] = lines[i].Replace("#h ", string.Empty);
				}
				NewText(lines[i], y, highlighted);
			}
			
			y-=lineSpacing;
		}	
		UIScrollUp scroll = root.GetComponent<UIScrollUp>();
		if (scroll)
		{			
			// finalY is the world y of the top edge of the screen. Example: 3 lines at spacing 0.1
			// are placed at y 0, -0.1 and -0.2, and size is 0.3.
			scroll.finalY = guiCamera.ScreenToWorldPoint(new Vector3(0, guiCamera.pixelHeight, 0)).y;
			scroll.size = lines.Length*lineSpacing;
		}
    }

	/// <summary>
	/// Clones a template label under root, offset downward by height, and resets its local rotation
	/// and scale.
	/// </summary>
	private void NewText(string text, float height, bool highlighted)
	{
		GameObject gobj = highlighted?highlightedText.gameObject:normalText.gameObject;
		
		Vector3 position = new Vector3(root.position.x, root.position.y + height, root.position.z);
		GameObject txt = (GameObject)Instantiate(gobj, position, root.transform.rotation);
		txt.transform.parent = root;
		txt.transform.localRotation = Quaternion.identity;
		txt.transform.localScale = Vector3.one;
		
		txt.GetComponent<UILabel>().text = text;
	}
}
