using UnityEngine;

/// <summary>
/// The picture a friend row shows when the friend has none of their own.
/// </summary>
public static class MjFriend {

	private static Texture m_DefaultPortrait;

	public static Texture DefaultPortrait {
		get {
			if (m_DefaultPortrait == null)
			{
				m_DefaultPortrait = Resources.Load<Texture2D>("SVN_Art_PNG/DefaultPortrait");
			}
			return m_DefaultPortrait;
		}
	}
}
