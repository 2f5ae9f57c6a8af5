/*
 * Shows ads at game launch and when chosen scenes load, relaying each Advertisement.OnShow call
 * point to sendContentRequest. The launch ad is requested in Awake right after subscribing, so its
 * OnShow reaches this component.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PlayHavenManagerDraladex : MonoBehaviour {
	
	[SerializeField]
	private bool m_enableGameLaunchAd = true;
	
	[SerializeField]
	private bool m_enableLevelLoadAd = true;	
	
	[SerializeField]
	private string m_GameLaunchTag = "game_launch";
	
	[SerializeField]	
	private string m_LevelLoadTag = "level_load";

	/// <summary>
	/// Scene names are compared exactly against Application.loadedLevelName; an empty list means no
	/// level-load ads.
	/// </summary>
	[SerializeField]
	private List<string> m_callAdInLevels = new List<string>();	
	
	public bool EnableGameLaunchAd{
		get{return m_enableGameLaunchAd;}
		set{m_enableGameLaunchAd = value;}
	}
	
	public bool EnableLevelLoadAd{
		get{return m_enableLevelLoadAd;}
		set{m_enableLevelLoadAd = value;}
	}
	
	public string GameLaunchTag{
		get{return m_GameLaunchTag; }
		set{m_GameLaunchTag = value;}
	}
	
	public string LevelLoadTag{
		get{return m_LevelLoadTag; }
		set{m_LevelLoadTag = value; }
	}
	
	public List<string> CallAdInLevels{
		get{return m_callAdInLevels;}
		set{m_callAdInLevels = value;}
	}
	
	void Awake(){
		Advertisement.OnShow += OnShow;
		if(m_enableGameLaunchAd){
			Advertisement.Show(m_GameLaunchTag);
		}
	}
	
	void OnDestroy() {
		Advertisement.OnShow -= OnShow;
	}

	void OnShow(string p_callPoint) {
		Playhaven.sendContentRequest(p_callPoint, true, true, null);
	}

	void OnLevelWasLoaded(){
		if(m_enableLevelLoadAd){
			foreach(string levelName in CallAdInLevels){
				// A name listed twice requests the ad twice for that scene.
				if(Application.loadedLevelName.Equals(levelName))
					Advertisement.Show(m_LevelLoadTag);
			}			
		}
	}	
}
