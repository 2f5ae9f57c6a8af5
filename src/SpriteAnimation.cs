/*
 * Shows one frame of a sprite-sheet texture by setting a material's texture offset and scale to a
 * grid cell. Awake records the texel size of the shared material's texture. AnimateSprite uses
 * that texel size to inset every frame edge by PixelInternalOffset texels, then registers the
 * material with the player's list.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class SpriteAnimation : MonoBehaviour 
{
    [SerializeField]
    public int columnSize;
    [SerializeField]
    public int rowSize;
    [SerializeField]
    public int colFrameStart;
    [SerializeField]
    public int rowFrameStart;
    [SerializeField]
    public int totalFrames;
    [SerializeField]
    public int framesPerSecond;
    [SerializeField]
    public Renderer spriteToAnimate;
    private Vector2 texelSize;

	public float PixelInternalOffset = 2.0f;

	#region mono
	void Awake () 
    {
		if(spriteToAnimate!=null)
			if(spriteToAnimate.sharedMaterial!=null)
				texelSize = spriteToAnimate.sharedMaterial.mainTexture.texelSize;
	}
	#endregion
	#region public
	void SetFrame(int index)
	{
		AnimateSprite(columnSize,rowSize, colFrameStart, rowFrameStart, index);
	}
	#endregion
	#region protected
    protected void AnimateSprite( int columnSize, int rowSize, int colFrameStart, int rowFrameStart, int index )
    {
		Vector2 frameTotal 		= new Vector2(1.0f/columnSize, 1.0f/rowSize);

		// For columnSize 4, rowSize 2 and index 5, integer division gives col 1 and row 1, and
		// each frame spans 0.25 by 0.5 of the texture.
		float col 				= index % columnSize;
		float row 				= index / columnSize;

		// Rows count down from the top. With zero start offsets, row 0 has y = 1 - 0.5 = 0.5 and
		// row 1 has y = 0.
		Vector2 offset 			= new Vector2((col + colFrameStart) * frameTotal.x + texelSize.x * PixelInternalOffset , 
	                                    		1.0f - frameTotal.y - (row + rowFrameStart) * frameTotal.y + texelSize.y * PixelInternalOffset);


		//internal offset
		frameTotal.x -= texelSize.x * (2.0f * PixelInternalOffset);
		frameTotal.y -= texelSize.y * (2.0f * PixelInternalOffset);


		spriteToAnimate.material.mainTextureOffset 	= offset;
		spriteToAnimate.material.mainTextureScale 	= frameTotal;

		// The Contains check keeps the material from being added again on later frames.
		if(!GameManager.Player.materials.Contains(spriteToAnimate.material))
			GameManager.Player.materials.Add(spriteToAnimate.material);
	}
	#endregion
}
