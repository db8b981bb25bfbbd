using UnityEngine;

/// <summary>
/// The event banner shown after loading (PXHUD.EventPanels). StartGame downloads the picture from
/// m_URL and hands it to Init; the panel opens only when a picture came, and its close button
/// (CloseParentBG on a child) hides it.
/// </summary>
public class EventPanel : MonoBehaviour
{
	public string m_URL = "http://www.studio-games.example/eventBanner.php";
	public UITexture m_Banner;

	public void Init(Texture i_Texture)
	{
		if (i_Texture == null)
		{
			gameObject.SetActive(false);
			return;
		}
		m_Banner.mainTexture = i_Texture;
		gameObject.SetActive(true);
	}

	public void Close()
	{
		gameObject.SetActive(false);
	}
}
