using UnityEngine;

/// <summary>
/// The item tab of the bottom menu: the paid boosts (one CashItem slot each, 0 to 6) with the gems
/// the player holds. PxTapGameControl opens it again after a boost starts, to show the slots'
/// new state.
/// </summary>
public class OtherItemField : MonoBehaviour
{
	public UILabel m_GemValue;
	public CashItem[] m_Item;

	public void OpenUI()
	{
		m_GemValue.text = PXSave.instance.gem.ToString("N0");
		// A slot refreshes itself when it is enabled; one already shown is refreshed here.
		for (int i = 0; i < m_Item.Length; i++)
		{
			if (m_Item[i].gameObject.activeInHierarchy)
			{
				m_Item[i].SetCashItem();
			}
		}
		gameObject.SetActive(true);
	}

	public void CloseUI()
	{
		gameObject.SetActive(false);
	}
}
