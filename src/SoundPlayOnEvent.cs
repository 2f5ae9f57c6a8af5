/*
 * Lets designers attach lists of sound actions to an object and fire them on enable, disable,
 * button press or button click. Each EventInformation flags the triggers it reacts to and names an
 * action. Each trigger callback walks the list in order and calls DoAction on every entry whose
 * flag for that trigger is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundPlayOnEvent : MonoBehaviour 
{
	[System.Serializable]
	public class EventInformation
	{
		public enum EventTypeSound {PlayFX, PlayFXContinuous, PlayMusic, StopFX, StopFXContinuous, StopAllFX, StopMusic, PlayRandomStart, PlayRandomStartInGame};

		public bool OnEnable = false;
		public bool OnDisable = false;
		public bool OnButtonPress = false;
		public bool OnButtonClick = false;
		public bool OnPlayClick = false;
		public EventTypeSound eventType;
		public string audioAlias;
		public List<string> audioAliasList;

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoOptimization)]
		public void DoAction()
		{
			// An empty audioAliasList falls back to the single audioAlias field. Random.Range with
			// an int upper bound excludes Count, so every index in the list is reachable.
			string alias;
			
			//if is only one sound is easy to get it's pseudoname, otherwise we need to get a random sound
			if(audioAliasList.Count == 1)
				alias = audioAliasList[0];
			else if(audioAliasList.Count > 0)
				alias = audioAliasList[Random.Range(0, audioAliasList.Count)];
			else
				alias = audioAlias;
			
			//do the action related with the event
			switch(eventType)
			{
				case EventTypeSound.PlayFX: SoundFXManager.Play(alias); break;
				case EventTypeSound.PlayFXContinuous: SoundFXManager.PlayContinuous(alias); break;
				case EventTypeSound.PlayMusic: SoundMusicManager.Play(alias); break;
				case EventTypeSound.StopFX: SoundFXManager.Stop(alias); break;
				case EventTypeSound.StopFXContinuous: SoundFXManager.StopContinuous(alias); break;
				case EventTypeSound.StopAllFX: SoundFXManager.StopAll(); break;
				case EventTypeSound.StopMusic: SoundMusicManager.Stop(); break;
				case EventTypeSound.PlayRandomStart: PlayRandomStart(alias); break;
				case EventTypeSound.PlayRandomStartInGame: PlayRandomStartInGame(alias); break;
			}
		}
		
		private void PlayRandomStart(string prefix)
		{
			// Appends 0, 1 or 2 to the prefix, so the prefix "start" plays "start0", "start1" or
			// "start2".
			int numSound = Random.Range(0, 3);
			
			SoundFXManager.Play(prefix+numSound);
		}
		
		private void PlayRandomStartInGame(string prefix)
		{
			// Same scheme with five variants, suffixes 0 through 4.
			int numSound = Random.Range(0, 5);
			
			SoundFXManager.Play(prefix+numSound);
		}
	}

	public List<EventInformation> events;

	#region mono
	void Awake()
	{
	}
	
	void OnDestroy()
	{
	}

	void OnEnable()
	{
		// One entry may be flagged for several triggers and then fires on each of them.
		for(int i=0; i<events.Count; i++)
		{
			if(events[i].OnEnable)
				events[i].DoAction();
		}
	}

	void OnDisable()
	{
		for(int i=0; i<events.Count; i++)
		{
			if(events[i].OnDisable)
				events[i].DoAction();
		}
	}

	void OnPress()
	{
		for(int i=0; i<events.Count; i++)
		{
			if(events[i].OnButtonPress)
				events[i].DoAction();
		}
	}	

	void OnClick()
	{
		for(int i=0; i<events.Count; i++)
		{
			if(events[i].OnButtonClick)
				events[i].DoAction();
		}
	}
	#endregion
}
