using UnityEngine;

public class SummonPetField : MonoBehaviour
{
    public UILabel m_CoinValue;

    public PetItem[] m_Item;

    public void OpenUI()
    {
        // The coin amount is read when the panel opens and is not refreshed while it stays open.
        m_CoinValue.text = ACValue.instance.SetString(PXSave.instance.coin);

        this.gameObject.SetActive(true);
    }

    public void CloseUI()
    {
        this.gameObject.SetActive(false);
    }
}
