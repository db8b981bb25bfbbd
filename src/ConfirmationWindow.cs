using UnityEngine;
using ZallaDexLogin;
using TextLocalization;

/// <summary>
/// The yes/no dialog. Create shows the question (and the price, when there is one) and hides the
/// window until then; the Yes button answers true and the No button false, once, to the callback.
/// A new Create while the window is open replaces the question.
/// </summary>
public class ConfirmationWindow : MonoBehaviour {

	public static ConfirmationWindow instance;

	public UILabel m_MessageTxt;
	public UILabel m_CostTxt;
	public GameObject m_YesBtn;
	public GameObject m_NoBtn;

	private GenericCallback<bool> m_Callback;

	void Awake()
	{
		instance = this;
		if (m_YesBtn != null) UIEventListener.Get(m_YesBtn).onClick = OnYes;
		if (m_NoBtn != null) UIEventListener.Get(m_NoBtn).onClick = OnNo;
		gameObject.SetActive(false);
	}

	public static void Create(string i_Text, GenericCallback<bool> i_Callback)
	{
		Create(i_Text, null, i_Callback);
	}

	/// <summary>
	/// The price shows as its amount and the currency's name, e.g. "1.50K coin".
	/// </summary>
	public static void Create(string i_Text, ItemCost i_Cost, GenericCallback<bool> i_Callback)
	{
		if (instance == null)
		{
			Debug.Log("ConfirmationWindow: no window for \"" + i_Text + "\"");
			return;
		}
		instance.m_Callback = i_Callback;
		instance.m_MessageTxt.text = i_Text;
		if (i_Cost != null)
		{
			instance.m_CostTxt.text = ACValue.instance.SetString(i_Cost.amount) + " " + Language.text(CheckinTab.currencyString[(int)i_Cost.currency]);
		}
		instance.m_CostTxt.gameObject.SetActive(i_Cost != null);
		instance.gameObject.SetActive(true);
	}

	void OnYes(GameObject go)
	{
		Answer(true);
	}

	void OnNo(GameObject go)
	{
		Answer(false);
	}

	/// <summary>
	/// The window closes before the callback runs, so the callback may open it again.
	/// </summary>
	private void Answer(bool i_Value)
	{
		GenericCallback<bool> _callback = m_Callback;
		m_Callback = null;
		gameObject.SetActive(false);
		if (_callback != null) _callback(i_Value);
	}
}
