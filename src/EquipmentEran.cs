/*
 * Shows a three-second popup for a newly acquired soul equipment item. The static ShowEM reaches
 * the single instance set in Awake, so that object must be awake before any call. The icon, frame
 * and grade label all come from the item name.
 */
using TextLocalization;
using UnityEngine;

public class EquipmentEran : MonoBehaviour {
    static EquipmentEran instance;

    public UILabel m_EmTitle;
    
    public UITexture m_EmIcon;
    public UISprite m_EmForm;
    public UISprite m_EMLevel;

    public GameObject m_BG;

    void Awake()
    {
        instance = this;
    }

    public static void ShowEM(string i_EmName)
    {
        // The icon path replaces "SOL" with "SP" and keeps the first five characters, so "SOL123"
        // becomes "SP123".
        instance.m_EmIcon.mainTexture = Resources.Load<Texture2D>("SVN_Art_PNG/" + i_EmName.Replace("SOL", "SP").Substring(0,5));
        // Field 2 of the owned entry feeds both the frame and the grade: 0 gives Level1 and N, 2
        // gives Level2 and SR, and 5 gives Level3 and LG.
        instance.m_EmForm.spriteName = instance.SetForm(int.Parse(SoulEquipmentForm.GetSolEmHave(i_EmName, 2)));
        instance.m_EMLevel.spriteName = instance.SetLevel(int.Parse(SoulEquipmentForm.GetSolEmHave(i_EmName, 2)));
        instance.m_EmTitle.text = TextLocalization.Language.text("getItem") + " " + TextLocalization.Language.text(i_EmName);

        instance.m_BG.SetActive(true);

        instance.StartCoroutine(instance.Delay());

        
    }

    System.Collections.IEnumerator Delay()
    {
        yield return new WaitForSeconds(3.0f);

        m_BG.SetActive(false);
    }


    string SetForm(int i_level)
    {

        switch (i_level)
        {
            case 0:
                return "Level1";

            case 1:
                return "Level2";

            case 2:
                return "Level2";

            case 3:
                return "Level3";

            case 4:
                return "Level3";

            default:
                return "Level3";
        }
    }

    string SetLevel(int i_level)
    {
        switch (i_level)
        {
            case 0:
                return "N";

            case 1:
                return "R";

            case 2:
                return "SR";

            case 3:
                return "SSR";

            case 4:
                return "UR";

            default:
                return "LG";
        }
    }
	
}
