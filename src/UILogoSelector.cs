/*
 * Shows only the logos whose language matches the system language, falling back to English.
 */
using System.Collections.Generic;
using UnityEngine;

public class UILogoSelector : MonoBehaviour
{
	public List<UIMenuLogo> logos;	

	private SystemLanguage currentLanguage;

	void Awake()
	{
		currentLanguage = Application.systemLanguage;
	}
	
	void OnEnable()
	{
		// The fallback overwrites currentLanguage, so English stays chosen for later enables. If
		// no logo is English either, all logos are hidden.
		if(!ContainsCurrentLanguage())
		{
			currentLanguage = SystemLanguage.English;
		}
		logos.ForEach(delegate(UIMenuLogo logo) {
			logo.gameObject.SetActiveRecursively(logo.logoLanguage == currentLanguage);
		});
	}

	/// <summary>
	/// Reports whether any logo matches currentLanguage.
	/// </summary>
	private bool ContainsCurrentLanguage()
	{
		bool contain = false;
		foreach (UIMenuLogo l in logos)
		{
			if (l.logoLanguage == currentLanguage)
			{
				contain = true;
			}
		}
		return contain;
	}	
}
