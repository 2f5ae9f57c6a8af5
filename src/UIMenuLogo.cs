/*
 * Stores the system language that a menu logo belongs to.
 */
using UnityEngine;

[System.Serializable]
public class UIMenuLogo : MonoBehaviour
{
	public SystemLanguage logoLanguage;
}
