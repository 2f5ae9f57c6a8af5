// Stand-in for NGUI 2.x UISprite: a widget showing a named atlas sprite.
public class UISprite : UIWidget
{
	public string spriteName;
}
