/*
 * Base for UI steps that run as coroutines, can be skipped, and report completion through Done.
 */
using UnityEngine;
using System.Collections;

public abstract class IUIAnimation
{
    public int updateSeconds;
    
    protected bool done;
    public bool Done
    {
        get { return done; }
    }

    public abstract IEnumerator Animate();
    public abstract void Skip();
    
    protected float delta = 0.02f;
}
