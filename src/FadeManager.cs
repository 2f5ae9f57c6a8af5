/*
 * Drives a two-phase fade through shader floats: fadeInTime rises from 0 to 1, then fadeOutTime
 * falls from 1 to 0. This repeats for the loop count, and then the component disables itself.
 * EnableScript sets the times, loop count, materials and color, then starts the fade; with no
 * materials, the values go to global shader properties and to materials used earlier. After a
 * world change it makes the player invincible and fades the player's materials for about that many
 * seconds.
 */
using UnityEngine;
using System.Collections.Generic;

public class FadeManager : MonoBehaviour {
		/// <summary>
		/// Sent as the global fadeColor each time EnableScript runs.
		/// </summary>
		public Color fadeColor = Color.white;

		float m_fadeInMaxTime;
		float m_fadeOutMaxTime;

		float m_currentfadeOutTime = 0.0f;
		/// <summary>
		/// Starting at 1 and 0 means an Update before any EnableScript finishes at once and
		/// disables the component.
		/// </summary>
		float m_currentfadeInTime = 1.0f;
		/// <summary>
		/// Number of full in-out cycles; 3 gives three cycles, counting down to 1 before the stop.
		/// </summary>
		int m_loopAmount = 1;
		List<Material> m_materials = new List<Material>();
		/// <summary>
		/// Materials that once received values, kept so later global fades still reach them.
		/// </summary>
		List<Material> m_usedMaterials = new List<Material>();

		void Awake() {
			GameManager.Player.OnWorldChangeAnimationEnd += OnWorldChangeAnimationEnd;
		}

		void Update() {
			float fadeInTimeToUse = m_fadeInMaxTime;
			float fadeOutTimeToUse = m_fadeOutMaxTime;
			try {
				// Float division by zero does not throw; a zero time gives an infinite step that
				// Min or Max clamps, ending that phase in one frame. Example: a 0.5 s fade at 0.02
				// s per frame steps 0.04 each frame and takes 25 frames.
				fadeInTimeToUse = Time.deltaTime / m_fadeInMaxTime;
			} catch {}

			try {
				fadeOutTimeToUse = Time.deltaTime /m_fadeOutMaxTime;
			} catch {}

			// The phases run in order: fade-out starts only after fade-in reaches 1.
			if(m_currentfadeInTime < 1.0f)
			{
				m_currentfadeInTime = Mathf.Min((m_currentfadeInTime + fadeInTimeToUse), 1.0f);
			}
			else if(m_currentfadeOutTime > 0.0f)
			{
				m_currentfadeOutTime = Mathf.Max((m_currentfadeOutTime - fadeOutTimeToUse), 0.0f);
			}
			else
			{
				if(m_loopAmount > 1)
				{
					m_loopAmount--;
					// Each repeat starts both phases over; the last cycle turns Update off.
					ResetCurrentTime();
				}
				else
				{
					enabled = false;
				}
			}
			ApplyCurrentTimeToShader();
		}
    
		void OnDestroy() {
			GameManager.Player.OnWorldChangeAnimationEnd -= OnWorldChangeAnimationEnd;
			m_usedMaterials.Clear();
		}

		public void ApplyCurrentTimeToShader()
		{
			// An empty list, as passed by the overloads without materials, takes the global path.
			if(m_materials != null && m_materials.Count > 0)
			{
				foreach(Material mat in m_materials)
				{
					try {
						if(mat == null) {
							continue;
						}
						mat.SetFloat("fadeInTime", m_currentfadeInTime);
						mat.SetFloat("fadeOutTime", m_currentfadeOutTime);
						if(!m_usedMaterials.Contains(mat)) {
							m_usedMaterials.Add(mat);
						}
					} catch {
						//Do nothing, in some cases the fade cause this script to send a null material or a material without the needed property to the shader.
						//No currently known way of solving this without simply using try and catch :/
					};
				}
			}
			else
			{
				// Global values reach only materials without their own setting, so the recorded
				// materials are also set directly.
				Shader.SetGlobalFloat("fadeInTime", m_currentfadeInTime);
				Shader.SetGlobalFloat("fadeOutTime", m_currentfadeOutTime);
				for(int i = 0; i < m_usedMaterials.Count; ++i) {
					try {
						if(m_usedMaterials[i] == null) {
							continue;
						}
						m_usedMaterials[i].SetFloat("fadeInTime", m_currentfadeInTime);
						m_usedMaterials[i].SetFloat("fadeOutTime", m_currentfadeOutTime);
					} catch {
						// A failing material is dropped and the index stepped back so the next
						// entry is not skipped.
						m_usedMaterials.RemoveAt(i);
						--i;
						//Do nothing, in some cases the fade cause this script to send a null material or a material without the needed property to the shader.
						//No currently known way of solving this without simply using try and catch :/
					};
				}
			}
		}

		public void ResetCurrentTime()
		{
			// Fade-in restarts from 0 and fade-out from 1.
			m_currentfadeInTime = 0;
			m_currentfadeOutTime = 1;
		}

		public void EnableScript(float p_fadeInMaxTime, float p_fadeOutMaxTime)
		{
			List<Material> materialsToUse = new List<Material>(); 
			EnableScript(p_fadeInMaxTime, p_fadeOutMaxTime, 1, materialsToUse);
		}

		public void EnableScript(float p_fadeInMaxTime, float p_fadeOutMaxTime, int p_loopAmount)
		{
			List<Material> materialsToUse = new List<Material>(); 
			EnableScript(p_fadeInMaxTime, p_fadeOutMaxTime, p_loopAmount, materialsToUse);
		}

		public void EnableScript(float p_fadeInMaxTime,	float p_fadeOutMaxTime, int p_loopAmount, Material p_material)
		{
			List<Material> materialsToUse = new List<Material>();
			materialsToUse.Add(p_material);
			EnableScript(p_fadeInMaxTime, p_fadeOutMaxTime, p_loopAmount, materialsToUse);
		}

		public void EnableScript(float p_fadeInMaxTime, float p_fadeOutMaxTime, int p_loopAmount, List<Material> p_materials)
		{
			m_materials = p_materials;
			m_fadeInMaxTime = p_fadeInMaxTime;
			m_fadeOutMaxTime = p_fadeOutMaxTime;
			m_loopAmount = p_loopAmount;

			ResetCurrentTime();
			// Applied at once so the first frame already shows the start values.
			ApplyCurrentTimeToShader();
			Shader.SetGlobalVector("fadeColor", fadeColor);
			
			enabled = true;
		}

		public void EnableScript(float p_fadeInMaxTime, float p_fadeOutMaxTime, int p_loopAmount, List<Material> p_materials, Color p_fadeColor)
		{
			EnableScript(p_fadeInMaxTime, p_fadeOutMaxTime, p_loopAmount, p_materials, p_fadeColor, false);
		}

		public void EnableScript(float p_fadeInMaxTime, float p_fadeOutMaxTime, int p_loopAmount, List<Material> p_materials, Color p_fadeColor, bool p_applyArgumentColorOnlyThisTime)
		{
			Color currentFadeColor = fadeColor;
			fadeColor = p_fadeColor;
			EnableScript(p_fadeInMaxTime, p_fadeOutMaxTime, p_loopAmount, p_materials);
			// When the flag is set, the previous color is restored after the global vector has
			// been sent, so only this fade uses the argument.
			fadeColor = (p_applyArgumentColorOnlyThisTime) ? currentFadeColor : fadeColor;
		}

		void OnWorldChangeAnimationEnd() {
			GameManager.Player.Health.Invincible = true;
			// The loop count is the invincibility time truncated: 3 seconds gives three cycles of
			// about 1 second each, and 2.5 gives two.
			EnableScript(.5f, .5f, (int)GameManager.InvincibleTimeOnHitWorldPortal, GameManager.Player.Materials);
			// Calls DisableInvincible by name after the same time.
			Invoke("DisableInvincible", GameManager.InvincibleTimeOnHitWorldPortal);
		}

		void DisableInvincible() {
			GameManager.Player.Health.Invincible = false;
		}
	}
