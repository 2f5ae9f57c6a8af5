/*
 * Shows an ad for a tag chosen at random from the list tied to each game moment: menu, end of run,
 * shop or end of story. Game cycle events are hooked in Start. UI events are hooked only once
 * UIGameManager exists, with a retry every 0.1 s until it does. The more-games button sends a
 * Playhaven content request directly instead of using a tag list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MayaAdvertise : PlayHavenManagerDraladex
{
	bool m_eventsAdded = false;
	
	// TAG CONFIGURATION.
	public List<string> m_mainMenuTags = new List<string>(){"menu"};
	public List<string> m_oddRunTags = new List<string>{"end_run_odd_1", "end_run_odd_2"};
	public List<string> m_evenRunTags = new List<string>{"end_run_even_1", "end_run_even_2"};
	public List<string> m_shopTags = new List<string>(){"shop"};
	public List<string> m_endGameTags = new List<string>(){"end_game"};
	public List<string> m_moreGamesTags = new List<string>(){"more_games"};
	
	void Start()
	{
		// EVENT LISTENING.
		GameCycle.OnMenuCalled += OnMenuCalled;
		GameCycle.OnGameFinished += OnGameFinished;
		
		Invoke("RegisterNonStaticEvents", 0.1f);
	}
	
	void RegisterNonStaticEvents()
	{
		try
		{
			if(UIGameManager.Instance != null)
			{
				// The flag keeps the UI handlers from being added twice, which would run each
				// handler twice per event.
				if(m_eventsAdded == false)
				{
					m_eventsAdded = true;
					UIGameManager.Instance.uiResult.OnStore += OnStore;
					UIGameManager.Instance.uiMenu.OnStore += OnStore;
					UIGameManager.Instance.OnEndStory += OnEndStory;
					UIGameManager.Instance.uiMenu.OnMoreGames += OnMoreGames;
				}
			}
			else
				Invoke("RegisterNonStaticEvents", 0.1f);
		}
		catch {}
	}
	
	void OnDestroy()
	{
		// EVENT STOP LISTENING.
		GameCycle.OnMenuCalled -= OnMenuCalled;
		GameCycle.OnGameFinished -= OnGameFinished;
		if(m_eventsAdded == true && UIGameManager.Instance != null)
		{
			m_eventsAdded = false;
			UIGameManager.Instance.uiResult.OnStore -= OnStore;
			UIGameManager.Instance.uiMenu.OnStore -= OnStore;
			UIGameManager.Instance.OnEndStory -= OnEndStory;
			UIGameManager.Instance.uiMenu.OnMoreGames -= OnMoreGames;
		}
	}
	
	void OnMenuCalled()
	{
		ShowAdvertise(m_mainMenuTags);
	}
	
	void OnGameFinished()
	{
		// The parity of the race count picks the list. For example, 4 races uses the even tags and
		// 5 uses the odd ones.
		if(Profile.NumberOfRaces % 2 == 0)
			ShowAdvertise(m_evenRunTags);
		else
			ShowAdvertise(m_oddRunTags);
	}
	
	void OnMoreGames()
	{
		Debug.Log("[MayaAdvertise] OnMoreGames");
		Playhaven.sendContentRequest("more_games", true, true, null);
	}
	
	void OnStore()
	{
		ShowAdvertise(m_shopTags);
	}
	
	void OnEndStory()
	{
		ShowAdvertise(m_endGameTags);
	}
	
	void ShowAdvertise(List<string> p_tagList)
	{
		if(p_tagList.Count > 0)
		{
			// Integer Random.Range excludes the upper bound, so the index falls in 0..Count-1. An
			// empty list shows nothing.
			int tagIndex = UnityEngine.Random.Range(0, p_tagList.Count);
			Advertisement.Show(p_tagList[tagIndex]);
		}
	}
}
