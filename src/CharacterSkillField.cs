using UnityEngine;

public class CharacterSkillField : MonoBehaviour
{

    public UILabel m_CoinValue;

    public HeroItem m_HeroItem;
    public HeroSkillItem[] m_HeroSkillItem;
    public HeroReincarnItem m_HeroReItem;



    /// <summary>
    /// The coin label is set when the panel opens; PxTapGameControl.UIUpdateNOW keeps it current while it stays open.
    /// </summary>
    public void OpenUI()
    {
        m_CoinValue.text = ACValue.instance.SetString(PXSave.instance.coin);

        gameObject.SetActive(true);
    }

    public void CloseUI()
    {
        gameObject.SetActive(false);
    }


}
