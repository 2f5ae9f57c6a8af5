/*
 * ZoomOut notifies CameraZoomCollectibles of a zoom click and then closes this screen.
 */
using UnityEngine;

public class UIZoomCollectibles : UIScreen
{
    public event System.Action OnStore;
    public event System.Action OnMission;
 
    private void Awake()
    {

    }

    private void Start()
    {

    }

    public override void Open()
    {
        base.Open();
    }

    private void OnDestroy()
    {
        
    }

    private void ZoomOut()
    {
        CameraZoomCollectibles.OnZoomClick();
        Close();
    }
}
