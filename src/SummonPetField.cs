using UnityEngine;

public class SummonPetField : MonoBehaviour
{
    public UILabel m_CoinValue;

    public PetItem[] m_Item;
    public GameObject m_LvUpxNBtn;
    public UILabel m_LvUpxNText;

    void Start()
    {
        UIEventListener.Get(m_LvUpxNBtn).onClick = OnLvUpxN;
        m_LvUpxNText.text = "x" + PetForm.instance.m_LvUpxN;
    }

    // The pets' level-up step (PetForm.m_LvUpxN): x1, x10, x100, then 0, which PetItem reads as "as many as the coins buy".
    void OnLvUpxN(GameObject i_go)
    {
        int _n = PetForm.instance.m_LvUpxN;
        PetForm.instance.m_LvUpxN = _n == 1 ? 10 : _n == 10 ? 100 : _n == 100 ? 0 : 1;
        m_LvUpxNText.text = PetForm.instance.m_LvUpxN == 0 ? "Max" : "x" + PetForm.instance.m_LvUpxN;
        PxTapGameControl.instance.UIUpdateNOW();
    }

    public void OpenUI()
    {
        // The coin amount is read when the panel opens; PxTapGameControl.UIUpdateNOW keeps it current while it stays open.
        m_CoinValue.text = ACValue.instance.SetString(PXSave.instance.coin);

        this.gameObject.SetActive(true);
    }

    public void CloseUI()
    {
        this.gameObject.SetActive(false);
    }
}
