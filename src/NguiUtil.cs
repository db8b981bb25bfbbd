using UnityEngine;

/// <summary>
/// Shorthands for NGUI widgets, called both as NguiUtil.SetColor(sprite, c) and sprite.SetColor(c).
/// A missing widget (a GetComponent that found none) is skipped.
/// </summary>
public static class NguiUtil {

	public static void SetColor(this UIWidget i_Widget, Color i_Color)
	{
		if (i_Widget == null) return;
		i_Widget.color = i_Color;
	}

	/// <summary>
	/// Sets the sprite and the size it is drawn at.
	/// </summary>
	public static void SetSprite(this UISprite i_Sprite, SpriteInfo i_Info)
	{
		if (i_Sprite == null || i_Info == null) return;
		i_Sprite.spriteName = i_Info.spriteName;
		i_Sprite.width = i_Info.width;
		i_Sprite.height = i_Info.height;
	}

	public static void SetText(this UILabel i_Label, string i_Text)
	{
		if (i_Label == null) return;
		i_Label.text = i_Text;
	}

	/// <summary>
	/// Shows or hides the component's object: label.SetActive(false) hides the label.
	/// </summary>
	public static void SetActive(this Component i_Component, bool i_Active)
	{
		if (i_Component == null) return;
		i_Component.gameObject.SetActive(i_Active);
	}
}
