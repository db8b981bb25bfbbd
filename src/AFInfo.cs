using UnityEngine;

/// <summary>
/// An artifact's details, opened from its row (AFItem's info button): name, icon, level against the
/// maximum, its effect and the crystals the next level costs. i_AFNumber is the data-table row,
/// i_ItemNumber the owned slot (the row's index in ArtifactField).
/// </summary>
public class AFInfo : MonoBehaviour
{
	public UILabel m_AFName;
	public UISprite m_AFIcon;
	public UILabel m_AFLv;
	public UILabel m_AFEffect;
	public UILabel m_NextCost;
	public GameObject m_CloseBtn;

	void Start()
	{
		UIEventListener.Get(m_CloseBtn).onClick = OnClose;
	}

	public void OpenUI(int i_AFNumber, int i_ItemNumber)
	{
		AFItem _item = PxTapGameControl.instance.m_Clontrol.m_ArtifactField.m_AFItem[i_ItemNumber];
		int _level = int.Parse(ArtifactForm.instance.GetAFHave(i_ItemNumber, 2));
		int _max = int.Parse(ArtifactForm.instance.GetAFData(i_AFNumber, 3));
		m_AFName.text = TextLocalization.Language.text(ArtifactForm.instance.GetAFHave(i_ItemNumber, 1));
		m_AFIcon.spriteName = _item.m_AFIcon.spriteName;
		m_AFLv.text = "Lv." + _level + " / " + _max;
		m_AFEffect.text = _item.m_AFResult1.text;
		// The same price AFItem charges: column 8 times the next level to the power of column 9.
		m_NextCost.text = _level >= _max ? TextLocalization.Language.text("maxlv") : Mathf.RoundToInt(float.Parse(ArtifactForm.instance.GetAFData(i_AFNumber, 8)) * Mathf.Pow(_level + 1, float.Parse(ArtifactForm.instance.GetAFData(i_AFNumber, 9)))).ToString();
		gameObject.SetActive(true);
	}

	void OnClose(GameObject i_go)
	{
		DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Click");
		gameObject.SetActive(false);
	}
}
