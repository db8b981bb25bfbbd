/*
 * Shows one soul equipment entry. OpenItem stores the name and levels, then sets the icon texture,
 * the frame sprite and the rank sprite. It shows the new mark when the name is in
 * SoulEquipmentForm.instance.m_NewSolEmItem and activates the object.
 */
using UnityEngine;
using GameSecurity;
using ZallaDexLogin;
using ACT;
using DarkTonic.MasterAudio;
public class SoulEquipmentItem : MonoBehaviour {

    public UITexture Icon;
    public UISprite Form;
    public UISprite LevelSp;
    public GameObject NewMask;
    public string Name;
    public int Level;
    public int Lv;

    public void OpenItem(string i_Name, int i_Level, int i_Lv)
    {
        Name = i_Name;
        Level = i_Level;
        Lv = i_Lv;
        Icon.mainTexture = SetIcon(i_Name);
        Form.spriteName = SetForm(Level);
        LevelSp.spriteName = SetLevel(Level);
        if (NewMask != null)
        {
            NewMask.SetActive(SoulEquipmentForm.instance.m_NewSolEmItem.Contains(Name));
        }
        gameObject.SetActive(true);
    }

    public void CloseItem()
    {
        gameObject.SetActive(false);
    }

    Texture SetIcon(string i_Name)
    {
        // SOL becomes SP and the first five characters are kept, so SOL123 loads
        // SVN_Art_PNG/SP123; the name needs five characters after the replace.
        i_Name = i_Name.Replace("SOL", "SP").Substring(0, 5);
        return Resources.Load<Texture2D>("SVN_Art_PNG/" + i_Name);
    }
    public void SetColor(Color i_color)
    {
        NguiUtil.SetColor(Icon, i_color);
    }

    string SetForm(int i_level)
    {
        // Level 0 uses Level1, 1–2 use Level2, and 3 or any other value uses Level3.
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
        // 0–4 give N, R, SR, SSR and UR; any other value, including a negative one, gives LG.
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
