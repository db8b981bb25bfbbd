/*
 * Plays the reveal of a newly obtained artifact. Show hides the HUD and touch input, pauses skill
 * and buff timers, and lays out the slot icons. ShowBU then animates the new icon from its slot to
 * the centre and shows its name. m_isRevealing blocks Close until the animation ends, and Close
 * undoes what Show changed. The pooled effects ShowBu1 and ShowBu2 are fetched by name and skipped
 * when the pool returns none.
 */
using DarkTonic.MasterAudio;
using UnityEngine;
using System.Collections;
using TextLocalization;

public class ArtifactShow : MonoBehaviour {
	public UISprite m_AFIcon;
	public UILabel  m_AFName;
	public GameObject m_TitleObj;
	public GameObject m_BG;
	public AFBuyItem m_Btn;
	public GameObject[] m_AFIconObj;

	/// <summary>
	/// Index of the artifact being revealed; it selects the slot icon, the sprite and the name row.
	/// </summary>
	private int m_Number;
	private bool m_isRevealing;

	void Start() {
		UIEventListener.Get(m_BG).onClick = Close;
	}

	private void Close(GameObject go) {
		if (m_isRevealing) {
			return;
		}

		// Closes the ShowBu2 effect that ShowBU opens at the end of the reveal.
		GFXS _Shows = ObjectPool.instance.GetObj<GFXS>("ShowBu2");
		if (_Shows != null) {
			_Shows.SetClose();
		}

		PxTapGameControl.instance.m_Clontrol.m_BakemonoHPUI.SetActive(true);
		PxTapGameControl.instance.m_Clontrol.m_TopUI.gameObject.SetActive(true);
		PxTapGameControl.instance.m_Clontrol.m_BotUI.gameObject.SetActive(true);
		PxTapGameControl.instance.m_TouchPanel.SetActive(true);
		// Resumes the skill and buff timers that Show paused.
		foreach(var skill in PxTapGameControl.instance.m_Clontrol.m_HeroSkill) {
			skill.SkillOrBuffStop(true);
		}
		PxTapGameControl.instance.m_Clontrol.m_FriendSkill.SkillOrBuffStop(true);
		PxTapGameControl.instance.m_Clontrol.m_GuildSkill.SkillOrBuffStop(true);
		gameObject.SetActive(false);
	}

	public void Show(int i_Number) {
		m_isRevealing = true;
		PxTapGameControl.instance.m_TouchPanel.SetActive(false);
		PxTapGameControl.instance.m_Clontrol.m_BakemonoHPUI.SetActive(false);
		PxTapGameControl.instance.m_Clontrol.m_TopUI.gameObject.SetActive(false);
		PxTapGameControl.instance.m_Clontrol.m_BotUI.gameObject.SetActive(false);
		foreach(var skill in PxTapGameControl.instance.m_Clontrol.m_HeroSkill) {
			skill.SkillOrBuffStop(false);
		}
		PxTapGameControl.instance.m_Clontrol.m_FriendSkill.SkillOrBuffStop(false);
		PxTapGameControl.instance.m_Clontrol.m_GuildSkill.SkillOrBuffStop(false);

		// Every slot starts black; owned artifacts other than the new one are then whitened, so
		// the new one stays dark until it is revealed.
		foreach(var go in m_AFIconObj) {
			go.GetComponent<SpriteRenderer>().color = Color.black;
			go.SetActive(true);
		}

		for (int i = 0; i < ArtifactForm.instance.GetAFHaveCount(); i++) {
			if (int.Parse(ArtifactForm.instance.GetAFHave(i, 0)) != i_Number) {
				m_AFIconObj[int.Parse(ArtifactForm.instance.GetAFHave(i, 0))].GetComponent<SpriteRenderer>().color = Color.white;
			}
		}

		m_Number = i_Number;
		SetAFIcon(m_Number);
		// The centre icon starts at 40% size over the new artifact's slot and stays hidden until
		// the first effect ends.
		m_AFIcon.transform.localScale = new Vector3(0.4f, 0.4f, 1);
		m_AFIcon.transform.position = m_AFIconObj[m_Number].transform.position;
		m_AFIcon.SetActive(false);
		m_AFName.text = "[DFC400FF]"+ "bilf".text() +"[-]";
		m_TitleObj.SetActive(false);
		this.gameObject.SetActive(true);
		MasterAudio.PlaySoundAndForget("NShowAF");
		StartCoroutine(ShowBU());
	}

	IEnumerator ShowBU() {
		GFX _Show = ObjectPool.instance.GetObj<GFX>("ShowBu1");
		if (_Show != null) {
			_Show.Setup(m_AFIconObj[m_Number].transform.position);
		}

		// Waits until the pooled effect deactivates itself, which ends this phase; with no effect
		// there is nothing to wait for.
		yield return new WaitWhile(() => { return _Show != null && _Show.gameObject.activeInHierarchy; });

		NguiUtil.SetColor(m_AFIcon, Color.black);
		// Hides the slot icon so that the centre icon takes its place.
		m_AFIconObj[m_Number].SetActive(false);
		m_AFIcon.SetActive(true);
		yield return new WaitForSeconds(0.6f);

		// Grows the scale from 0.4 to 1 while pulling the icon toward the centre. t rises by 0.6
		// per second, so the move lasts about one second, and the lerp factor (t - 0.4) / 0.6
		// reaches 1 at the end.
		float t = 0.4f;
		while (t <= 1f) {
			float _Size = Mathf.Min(t, 1);
			m_AFIcon.transform.localScale = new Vector3(_Size, _Size, 1f);
			m_AFIcon.transform.localPosition = Vector3.Lerp(m_AFIcon.transform.localPosition, Vector3.zero, (t - 0.4f) / 0.6f);
			yield return new WaitForFixedUpdate();
			t += Time.deltaTime * 0.6f;
		}

		// The loop stops once t passes 1, which can happen before it lands exactly on 1, so the
		// final size and position are set here.
		m_AFIcon.transform.localScale = Vector3.one;
		m_AFIcon.transform.localPosition = Vector3.zero;
		NguiUtil.SetColor(m_AFIcon, Color.white);

		GFXS _Shows = ObjectPool.instance.GetObj<GFXS>("ShowBu2");
		if (_Shows != null) {
			_Shows.SetOpen(m_AFIcon.transform.position);
		}

		MasterAudio.PlaySoundAndForget("ShowAF");
		m_AFName.text = "[58C0FFFF]"+ ArtifactForm.instance.GetAFData(m_Number,1).text() + "[-]";
		m_TitleObj.SetActive(true);

		// Close stays blocked for one more second after the name appears, and then the button
		// becomes clickable.
		yield return new WaitForSeconds(1f);
		m_isRevealing = false;
		m_Btn.GetComponent<BoxCollider>().enabled = true;
		yield break;
	}

	/// <summary>
	/// Maps artifact numbers 0 to 29 to sprite names; any other number leaves the current sprite
	/// unchanged.
	/// </summary>
	private void SetAFIcon(int i_AFNumber) {
		if (i_AFNumber == 0) {
			m_AFIcon.spriteName = "IT3027";
		} else if (i_AFNumber == 1) {
			m_AFIcon.spriteName = "IT3028";
		} else if (i_AFNumber == 2) {
			m_AFIcon.spriteName = "IT3057";
		} else if (i_AFNumber == 3) {
			m_AFIcon.spriteName = "IT3029";
		} else if (i_AFNumber == 4) {
			m_AFIcon.spriteName = "IT3058";
		} else if (i_AFNumber == 5) {
			m_AFIcon.spriteName = "IT3026";
		} else if (i_AFNumber == 6) {
			m_AFIcon.spriteName = "IT3069";
		} else if (i_AFNumber == 7) {
			m_AFIcon.spriteName = "IT3031";
		} else if (i_AFNumber == 8) {
			m_AFIcon.spriteName = "IT3056";
		} else if (i_AFNumber == 9) {
			m_AFIcon.spriteName = "IT3030";
		} else if (i_AFNumber == 10) {
			m_AFIcon.spriteName = "IT3060";
		} else if (i_AFNumber == 11) {
			m_AFIcon.spriteName = "IT1004";
		} else if (i_AFNumber == 12) {
			m_AFIcon.spriteName = "IT3020";
		} else if (i_AFNumber == 13) {
			m_AFIcon.spriteName = "IT3070";
		} else if (i_AFNumber == 14) {
			m_AFIcon.spriteName = "IT3066";
		} else if (i_AFNumber == 15) {
			m_AFIcon.spriteName = "IT2015";
		} else if (i_AFNumber == 16) {
			m_AFIcon.spriteName = "IT2016";
		} else if (i_AFNumber == 17) {
			m_AFIcon.spriteName = "IT3038";
		} else if (i_AFNumber == 18) {
			m_AFIcon.spriteName = "IT0001";
		} else if (i_AFNumber == 19) {
			m_AFIcon.spriteName = "IT3049";
		} else if (i_AFNumber == 20) {
			m_AFIcon.spriteName = "IT2014";
		} else if (i_AFNumber == 21) {
			m_AFIcon.spriteName = "IT0002";
		} else if (i_AFNumber == 22) {
			m_AFIcon.spriteName = "IT3032";
		} else if (i_AFNumber == 23) {
			m_AFIcon.spriteName = "IT2011";
		} else if (i_AFNumber == 24) {
			m_AFIcon.spriteName = "IT3012";
		} else if (i_AFNumber == 25) {
			m_AFIcon.spriteName = "IT3071";
		} else if (i_AFNumber == 26) {
			m_AFIcon.spriteName = "IT0003";
		} else if (i_AFNumber == 27) {
			m_AFIcon.spriteName = "IT3001";
		} else if (i_AFNumber == 28) {
			m_AFIcon.spriteName = "IT4062";
		} else  if (i_AFNumber == 29) {
			m_AFIcon.spriteName = "IT3064";
		}
	}
}
