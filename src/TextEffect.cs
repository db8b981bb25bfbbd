using UnityEngine;

/// <summary>
/// A short notice over the screen ("not enough gems", "mail sent"): the newest text is shown on the
/// label for m_ShowTime seconds, then the label hides again.
/// </summary>
public class TextEffect : MonoBehaviour {

	public static TextEffect instance;

	public UILabel m_NoticeTxt;
	public float m_ShowTime = 2f;

	private float m_Timer;

	void Awake()
	{
		instance = this;
		Close();
	}

	public static void Notice(string i_Text)
	{
		if (instance == null || instance.m_NoticeTxt == null)
		{
			Debug.Log(i_Text);
			return;
		}
		instance.m_NoticeTxt.text = i_Text;
		instance.m_NoticeTxt.gameObject.SetActive(true);
		instance.m_Timer = instance.m_ShowTime;
	}

	/// <summary>
	/// Takes the notice away at once, before the game restarts or reloads its scene.
	/// </summary>
	public static void Release()
	{
		if (instance == null) return;
		instance.Close();
	}

	void Update()
	{
		if (m_Timer <= 0) return;
		m_Timer -= Time.deltaTime;
		if (m_Timer <= 0) Close();
	}

	private void Close()
	{
		m_Timer = 0;
		if (m_NoticeTxt != null) m_NoticeTxt.gameObject.SetActive(false);
	}
}
