/*
 * Switches the UISprite on this object to the atlas for the current language, on enable and on
 * every SettingData onLanguageUpdate. It does nothing until MjGameControl.instance exists. Both
 * atlas arrays use index 0 for zh-tw and any unlisted language, 1 for en and 2 for jp, and
 * pixelPerfect resizes the sprite afterwards.
 */
using UnityEngine;

using GameSecurity;

using SystemSettings;


public class LocalizedSprite : MonoBehaviour 
{
	public bool isUIAtlas;
	public bool pixelPerfect;
	
	UISprite sprite = null;
	
	void Awake()
	{
		SettingData.instance.onLanguageUpdate += checkLocalization;
	}
	
	void OnDestroy()
	{
		SettingData.instance.onLanguageUpdate -= checkLocalization;
	}

	void OnEnable() 
	{
		checkLocalization();
	}
	
	void checkLocalization()
	{
		if(MjGameControl.instance == null)
		return;
		
		if (sprite == null)
		{
			sprite = GetComponent<UISprite>();
		}
		if (SettingData.instance.language == "zh-tw")
        {
			sprite.atlas = isUIAtlas ? MjGameControl.instance.UIAtlases[0] : MjGameControl.instance.MJAtlases[0];
        }
        else if (SettingData.instance.language == "en")
        {
			sprite.atlas = isUIAtlas ? MjGameControl.instance.UIAtlases[1] : MjGameControl.instance.MJAtlases[1];
        }
		else if (SettingData.instance.language == "jp")
        {
            
			sprite.atlas = isUIAtlas ? MjGameControl.instance.UIAtlases[2] : MjGameControl.instance.MJAtlases[2];
        }
        else
        {
			sprite.atlas = isUIAtlas ? MjGameControl.instance.UIAtlases[0] : MjGameControl.instance.MJAtlases[0];
		}
		
		if (pixelPerfect)
		{
			sprite.MakePixelPerfect();	
		}
	}
}
