/*
 * Displays one mission in a panel. Setting Mission fills in the reward, description, counter, icon
 * and completed mark, and a null mission hides the panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIMission : MonoBehaviour
{
	public UILabel reward;
	public UILabel description;
	public UILabel missionCounter;
	public List<MeshRenderer> icons;
	public UISprite completed;
	
	private Mission mission;
	public Mission Mission
	{
		get
		{
			return mission;
		}
		set
		{
			mission = value;
			
			if(mission == null)
			{
				HideMission();
				return;
			}
			
			if(reward != null)
			{
				reward.text = MissionManager.getMissionRewardValue(mission).ToString();
			}
			
			description.text = mission.Description;
			
			
			if(missionCounter)
			{
				// The counter text is blanked once the mission is completed.
				missionCounter.text = mission.Completed ? string.Empty : mission.MissionCounter;
			}
			
			SetIcon(mission.Icon);
			
			if(completed)
			{
				completed.alpha = mission.Completed ? 1 : 0;
			}
		}
	}
	
	public void HideMission()
	{
		gameObject.SetActiveRecursively(false);
	}
	
	private void SetIcon(string iconName)
	{
		// Enables only the renderer whose object name equals the icon name, so an unknown name
		// hides every icon.
		foreach(MeshRenderer icon in icons)
		{
			icon.enabled = icon.name == iconName;
		}
	}
}
