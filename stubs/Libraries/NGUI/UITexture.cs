// Stand-in for NGUI 2.x UITexture: a widget showing a texture.
public class UITexture : UIWidget
{
}
