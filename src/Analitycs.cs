/*
 * Static front that passes analytics events to whoever subscribes to the four events. Every call
 * is dropped unless an Analitycs component exists in the scene. Overloads without isTimed pass
 * false, and EndEvent closes a timed event by name.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Analitycs : MonoBehaviour {

	private static Analitycs _instance;
	
	private static Analitycs Instance
	{
		get
		{
			if( _instance == null )
			{
				_instance = (Analitycs) FindObjectOfType( typeof( Analitycs ) );
			}
			return _instance;
		}
	}
	
	public static event Action<string, bool> OnEvent;
	
	public static event Action<string, Dictionary<string, string>, bool> OnEventWithParams;

	public static event Action<string> OnEndEvent;

	public static event Action<string, Dictionary<string, string>> OnEndEventWithParams;
	
	void Awake()
	{
		_instance = this;
	}
	
	public static void LogEvent(string name)
	{
		if(Instance == null)
			return;

		LogEvent(name, false);
	}

	public static void LogEvent(string name, bool isTimed)
	{
		if(Instance == null)
			return;

		if(OnEvent != null)
			OnEvent(name, isTimed);
	}

	public static void LogEvent(string name, Dictionary<string, string> param)
	{
		if(Instance == null)
			return;

		LogEvent (name, param, false);
	}

	/// <summary>
	/// The parameter dictionary is passed straight to the subscribers.
	/// </summary>
	public static void LogEvent(string name, Dictionary<string, string> param, bool isTimed)
	{
		if(Instance == null)
			return;

		if(OnEventWithParams != null)
			OnEventWithParams(name, param, isTimed);
	}

	public static void EndEvent(string name)
	{
		if(Instance == null)
			return;

		if(OnEndEvent != null)
			OnEndEvent(name);
	}

	public static void EndEvent(string name, Dictionary<string, string> param)
	{
		if(Instance == null)
			return;

		if(OnEndEventWithParams != null)
			OnEndEventWithParams(name, param);
	}
}
