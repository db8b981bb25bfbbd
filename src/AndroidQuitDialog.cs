/// <summary>
/// The device's "quit the game?" dialog on the back key. PXInit switches it on at start; this host
/// has no back key, so it only keeps whether it is on.
/// </summary>
public static class AndroidQuitDialog {

	public static bool m_isActive;

	public static void SetActive(bool i_Active)
	{
		m_isActive = i_Active;
	}
}
