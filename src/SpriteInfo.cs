/// <summary>
/// A sprite name with the size it is drawn at (CheckinTab's reward icon tables), set on a UISprite
/// by NguiUtil.SetSprite.
/// </summary>
public class SpriteInfo {

	public string spriteName;
	public int width;
	public int height;

	public SpriteInfo(string i_SpriteName, int i_Width, int i_Height)
	{
		spriteName = i_SpriteName;
		width = i_Width;
		height = i_Height;
	}
}
