// Stand-in for the platform analytics service: logs each event.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AnalyticsService : MonoBehaviour
{
	void OnEnable()
	{
		Analitycs.OnEvent += OnEvent;
		Analitycs.OnEventWithParams += OnEventWithParams;
		Analitycs.OnEndEvent += OnEndEvent;
		Analitycs.OnEndEventWithParams += OnEndEventWithParams;
	}

	void OnDisable()
	{
		Analitycs.OnEvent -= OnEvent;
		Analitycs.OnEventWithParams -= OnEventWithParams;
		Analitycs.OnEndEvent -= OnEndEvent;
		Analitycs.OnEndEventWithParams -= OnEndEventWithParams;
	}

	static string Params(Dictionary<string, string> param)
	{
		return param == null ? "" : " {" + string.Join(", ", param.Select(p => p.Key + "=" + p.Value)) + "}";
	}

	void OnEvent(string name, bool isTimed)
	{
		Debug.Log("Analytics: event " + name + (isTimed ? " (timed)" : ""));
	}

	void OnEventWithParams(string name, Dictionary<string, string> param, bool isTimed)
	{
		Debug.Log("Analytics: event " + name + Params(param) + (isTimed ? " (timed)" : ""));
	}

	void OnEndEvent(string name)
	{
		Debug.Log("Analytics: end " + name);
	}

	void OnEndEventWithParams(string name, Dictionary<string, string> param)
	{
		Debug.Log("Analytics: end " + name + Params(param));
	}
}
