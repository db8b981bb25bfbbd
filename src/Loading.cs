using UnityEngine;

/// <summary>
/// The loading overlay over the whole screen. The game starts behind it (the scene has it shown),
/// Show/ShowProgress cover loading with a percentage, WaitShow covers a wait for the server, and
/// Hide takes it away. Its label says what is going on.
/// </summary>
public class Loading : MonoBehaviour {

	public static Loading instance;

	public UILabel m_LoadingTxt;

	void Awake()
	{
		instance = this;
	}

	public static void WaitShow()
	{
		Open("Loading...");
	}

	public static void Show()
	{
		ShowProgress(0f);
	}

	/// <summary>
	/// i_Progress runs from 0 to 1; 0.456 shows "Loading 45%".
	/// </summary>
	public static void ShowProgress(float i_Progress)
	{
		Open("Loading " + (int)(Mathf.Clamp01(i_Progress) * 100) + "%");
	}

	public static void Hide()
	{
		if (instance == null) return;
		instance.gameObject.SetActive(false);
	}

	private static void Open(string i_Text)
	{
		if (instance == null) return;
		if (instance.m_LoadingTxt != null) instance.m_LoadingTxt.text = i_Text;
		instance.gameObject.SetActive(true);
	}
}
