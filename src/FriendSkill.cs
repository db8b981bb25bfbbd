using System;
using System.Collections;
using UnityEngine;
using ZallaDexLogin;

/// <summary>
/// The friends' skill beside the hero's skill bar (OtherSkillForm skill 0, doubling the coins of a
/// kill while it runs). It is there once the player has a friend; a click on its icon while ready
/// (state 1) runs it for m_Duration seconds (state 2), then it cools down for m_CoolDown seconds
/// (state 3) and is ready again. OtherSkillForm.m_UsageTime holds the end of the running or cooling
/// time, so it goes on across a restart. Like HeroSkill it is hidden while a screen covers the
/// battle (SkillOrBuffStop(false)) and rebuilt when the battle shows again (true).
/// </summary>
public class FriendSkill : MonoBehaviour
{
	public UISprite m_SkillIconUI;
	public UILabel m_TimeTxtUI;
	public float m_Duration = 60f;
	public float m_CoolDown = 3600f;

	/// <summary>
	/// The skill's index in OtherSkillForm: 0 for the friends' skill, 1 for the guild's.
	/// </summary>
	protected virtual int SkillIndex
	{
		get { return 0; }
	}

	protected virtual bool IsAvailable()
	{
		return Array.Exists(GameServer.FriendList, f => f.friendship == 2);
	}

	public void SetSkill()
	{
		UIEventListener.Get(m_SkillIconUI.gameObject).onClick = OnSkill;
		StopAllCoroutines();
		if (OtherSkillForm.GetSkillState(SkillIndex) == 0 && IsAvailable())
		{
			OtherSkillForm.instance.m_SkillState[SkillIndex] = 1;
		}
		int _state = OtherSkillForm.GetSkillState(SkillIndex);
		m_SkillIconUI.SetActive(_state != 0);
		m_TimeTxtUI.SetActive(_state == 2 || _state == 3);
		if ((_state == 2 || _state == 3) && gameObject.activeInHierarchy)
		{
			StartCoroutine(SkillTime());
		}
	}

	void OnSkill(GameObject i_go)
	{
		if (OtherSkillForm.GetSkillState(SkillIndex) != 1)
		{
			return;
		}
		DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Click");
		OtherSkillForm.instance.m_SkillState[SkillIndex] = 2;
		OtherSkillForm.instance.m_UsageTime[SkillIndex] = GameServer.ServerTime.AddSeconds(m_Duration).ToString();
		SetSkill();
	}

	/// <summary>
	/// Counts down to m_UsageTime each second: a run turns into its cooldown, a cooldown into ready.
	/// </summary>
	IEnumerator SkillTime()
	{
		while (true)
		{
			DateTime _end;
			if (!DateTime.TryParse(OtherSkillForm.GetSkillUsage(SkillIndex), out _end))
			{
				_end = GameServer.ServerTime;
			}
			TimeSpan _left = _end.Subtract(GameServer.ServerTime);
			if (_left.TotalSeconds <= 0)
			{
				if (OtherSkillForm.GetSkillState(SkillIndex) == 2)
				{
					OtherSkillForm.instance.m_SkillState[SkillIndex] = 3;
					OtherSkillForm.instance.m_UsageTime[SkillIndex] = GameServer.ServerTime.AddSeconds(m_CoolDown).ToString();
					continue;
				}
				OtherSkillForm.instance.m_SkillState[SkillIndex] = 1;
				m_TimeTxtUI.SetActive(false);
				yield break;
			}
			m_TimeTxtUI.text = (int)_left.TotalHours + ":" + _left.Minutes.ToString("00") + ":" + _left.Seconds.ToString("00");
			yield return new WaitForSeconds(1f);
		}
	}

	public void SkillOrBuffStop(bool i_Value)
	{
		if (i_Value)
		{
			gameObject.SetActive(true);
			SetSkill();
		}
		else
		{
			gameObject.SetActive(false);
		}
	}
}
