using UnityEngine;

/// <summary>
/// Holds the language versions of the atlases, for LocalizedSprite: index 0 zh-tw, 1 en, 2 jp.
/// UIAtlases are the interface's, MJAtlases the game pictures'.
/// </summary>
public class MjGameControl : MonoBehaviour {

	public static MjGameControl instance;

	public UIAtlas[] UIAtlases = new UIAtlas[3];
	public UIAtlas[] MJAtlases = new UIAtlas[3];

	void Awake()
	{
		instance = this;
	}
}
