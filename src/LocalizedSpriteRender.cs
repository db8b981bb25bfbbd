/*
 * Picks this object's SpriteRenderer sprite by language: sprites[1] for en, and sprites[0] for
 * every other language, jp included. It refreshes in Start, on enable and on each
 * onLanguageUpdate, and skips while MjGameControl.instance is null.
 */
using UnityEngine;

using GameSecurity;

using SystemSettings;


public class LocalizedSpriteRender : MonoBehaviour 
{
	public Sprite[] sprites;
	public bool pixelPerfect;
	
	SpriteRenderer renderer = null;
	
	// Use this for initialization
	void Start () 
	{
		checkLocalization();
		SettingData.instance.onLanguageUpdate += checkLocalization;
	}
	
	void OnDestroy()
	{
		SettingData.instance.onLanguageUpdate -= checkLocalization;
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	void OnEnable()
	{
		checkLocalization();
	}
	
	void checkLocalization()
	{
		if(MjGameControl.instance == null)
		return;
		
		if (renderer == null)
		{
			renderer = GetComponent<SpriteRenderer>();
		}
		
		if (SettingData.instance.language == "zh-tw")
        {
            renderer.sprite = sprites[0];
        }
        else if (SettingData.instance.language == "en")
        {
            renderer.sprite = sprites[1];
        }
        else
        {
            renderer.sprite = sprites[0];
        }
	}
}
