/*
 * Hold-to-confirm button. Pressing opens the control and starts a hold timer; after timeToHold it
 * waits a further timeToWait, reporting progress from 0 to 1 through OnHoldBehaviour, then closes
 * and raises OnWaitAllTime. Releasing resets the timers, and a pending one-second CloseByInvoke
 * keeps a brief tap from closing at once.
 */
using UnityEngine;
using System;

public class UIShopParentalControlButton : MonoBehaviour 
{
	public event Action<GameObject, float, bool> OnHoldBehaviour;
	public event Action<GameObject> OnWaitAllTime;


	protected float deltaTime = 0;
    protected bool holding = false;
    protected bool waiting = false;
	
	public float timeToHold = 1.0f;
	public float timeToWait = 1.0f;
	
	
	protected void Update()
	{
		if(holding)
		{
			deltaTime += Time.deltaTime; 
			if(deltaTime >= timeToHold)
			{
				holding = false;
				deltaTime = 0;
				waiting = true;
			}
		}
		
		// Both branches can run in the same frame, so the wait starts with that frame's delta
		// right after the hold completes. With timeToWait 1 and 0.5 s elapsed, the progress value
		// is 0.5.
		if(waiting)
		{
			deltaTime += Time.deltaTime; 
			if(deltaTime <= timeToWait)
			{
				if(OnHoldBehaviour != null)
						OnHoldBehaviour(gameObject, deltaTime / timeToWait, true);
			}
			else
			{
				waiting = false;
				holding = false;
				deltaTime = 0;
				CloseParentControll();
				if(OnWaitAllTime != null)
						OnWaitAllTime(gameObject);
			}
		}				
	}	
	
	public void StopTouchDetection()
	{
		holding = false;
		waiting = false;
		deltaTime = 0;

		if(!IsInvoking("CloseByInvoke"))
			CloseParentControll();
	}
						
	protected virtual void OnPress(bool pressed)
    {
        if (pressed) 
        {
            deltaTime = 0;
            holding = true;
			OpenParentControll();
			if(!IsInvoking("CloseByInvoke"))
				Invoke("CloseByInvoke",1);
        }
        else
        {
			holding = false;
            waiting = false;
            deltaTime = 0;
			if(!IsInvoking("CloseByInvoke"))			
				CloseParentControll();
        }
    }
	
	private void CloseByInvoke()
	{
		if(!holding && !waiting)
			CloseParentControll();		
	}
	
	private void OpenParentControll()
	{
		if(OnHoldBehaviour != null)
						OnHoldBehaviour(gameObject, 0.0f, true);
	}
	
	private void CloseParentControll()
	{
		if(OnHoldBehaviour != null)
						OnHoldBehaviour(gameObject, 0.0f, false);
	}	
}
