using UnityEngine;

/// <summary>
/// The report field of the support panel (BugReportController.myInput, on a child of the panel):
/// hidden until the questions and answers have loaded, it sends the text typed in m_Input to the
/// panel on submit or on the send button, lists it, and refuses an empty report.
/// </summary>
public class BugReportInput : MonoBehaviour
{
	public UIInput m_Input;
	public GameObject m_SendBtn;

	void Start()
	{
		UIEventListener.Get(m_SendBtn).onClick = OnSend;
	}

	public void setActive(bool i_Active)
	{
		gameObject.SetActive(i_Active);
	}

	void OnSend(GameObject i_go)
	{
		OnSubmit();
	}

	/// <summary>
	/// UIInput's submit (its onSubmit list) calls this too.
	/// </summary>
	public void OnSubmit()
	{
		string _msg = m_Input.value.Trim();
		if (_msg.Length == 0)
		{
			TextEffect.Notice(TextLocalization.Language.text("bugreportEmpty"));
			return;
		}
		BugReportController _panel = null;
		for (Transform t = transform.parent; t != null && _panel == null; t = t.parent)
		{
			_panel = t.GetComponent<BugReportController>();
		}
		_panel.textList.Add(PXSave.instance.playerName + ": " + _msg);
		_panel.sendQnA(_msg);
		m_Input.value = string.Empty;
	}
}
