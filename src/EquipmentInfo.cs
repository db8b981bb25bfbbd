using UnityEngine;

/// <summary>
/// The small popup under an equipment item that a box gave (EarnEquipment): its icon, name and
/// level, looked up among the owned equipment by its code (the icon's sprite name).
/// </summary>
public class EquipmentInfo : MonoBehaviour
{
	public UISprite m_Icon;
	public UILabel m_NameTxt;
	public UILabel m_LvTxt;

	public void ShowInfo(Vector3 i_Pos, string i_EMCode)
	{
		transform.localPosition = i_Pos;
		m_Icon.spriteName = i_EMCode;
		m_NameTxt.text = i_EMCode;
		m_LvTxt.text = string.Empty;
		// Owned equipment rows: column 0 the code, 1 the name key, 4 the level (six kinds).
		for (int i = 0; i < 6; i++)
		{
			for (int j = 0; j < EquipmentForm.GetEMQuantity(i); j++)
			{
				if (EquipmentForm.GetEMHave(i, j, 0) == i_EMCode)
				{
					m_NameTxt.text = TextLocalization.Language.text(EquipmentForm.GetEMHave(i, j, 1));
					m_LvTxt.text = "Lv." + EquipmentForm.GetEMHave(i, j, 4);
				}
			}
		}
		gameObject.SetActive(true);
	}

	public void Close()
	{
		gameObject.SetActive(false);
	}
}
