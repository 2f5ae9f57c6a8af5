// Stand-in for NGUI 2.x UIPanel: holds the clipping rectangle (centre x, y, size x, y) of its widgets.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public Vector4 clipRange { get; set; }
}
