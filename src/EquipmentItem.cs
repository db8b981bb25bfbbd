/*
 * Fills one slot's sprites either from an owned-equipment record (SetEMList) or from a shop
 * offer's kind and grade strings (SetEMShop), and builds the bonus text for an owned piece
 * (SetAby). SetEMList and SetAby both read fields of the owned record through
 * EquipmentForm.GetEMHave, keyed by the type (i_shirei) and m_EMNumber. m_EMNumber must therefore
 * hold the right row before SetAby runs, and SetEMList is what sets it. The two SetForm overloads
 * turn a numeric level or a grade string into one of three frame sprites. SetAby combines record
 * fields with the spent points in EquipmentForm.instance.m_EMPoints and the hero's buff
 * multiplier.
 */
using UnityEngine;

/// <summary>
/// One slot in the equipment list or the shop; the same prefab serves both, so SetEMList and
/// SetEMShop each set every sprite they rely on.
/// </summary>
public class EquipmentItem : MonoBehaviour {
	/// <summary>
	/// Row of this piece within its type; SetAby also uses it as the base index into m_EMPoints.
	/// </summary>
	public GameSecurity.safeInt m_EMNumber;
	public GameSecurity.safeInt m_EMEfficacy;
	public UISprite m_FromUI;
	public UISprite m_Equipment;
	public UISprite m_LevelUI;
	public UISprite m_Item;
	public GameObject m_Select;
	public GameObject m_NewMask;
	
	public void SetEMList(int i_shirei, int i_number, bool i_isselect = false) {
		m_EMNumber = i_number;
		// Field 3 of the owned record is parsed as an int for the frame. If the text is not
		// numeric, int.Parse throws, and the sprites below are never set.
		m_FromUI.spriteName = SetForm(int.Parse(EquipmentForm.GetEMHave(i_shirei, m_EMNumber, 3)));
		m_Equipment.spriteName = EquipmentForm.GetEMHave(i_shirei, m_EMNumber, 0);
		
		// The New badge shows only while field 1 of the record is in EquipmentForm's m_NewEMItem
		// collection.
		m_NewMask.SetActive(EquipmentForm.instance.m_NewEMItem.Contains(EquipmentForm.GetEMHave(i_shirei, m_EMNumber, 1)));
		
		// Set on every call, so a reused slot does not keep an earlier selection highlight.
		m_Select.SetActive(i_isselect);
		gameObject.SetActive(true);
	}
	/// <summary>
	/// i_readme picks the frame via SetForm(string); i_shirei picks the icon; i_isShow switches the
	/// item icon to its smaller size.
	/// </summary>
	public void SetEMShop(string i_shirei, int i_number, string i_readme, string i_BuyCurrency, bool i_isShow) {
		m_EMNumber = i_number;
		m_FromUI.spriteName = SetForm(i_readme);

		// These two offers show the item icon in place of the equipment sprite, always with the N
		// badge.
		if (i_shirei=="Peeling" || i_shirei=="PetRandomUP") {
			m_Equipment.SetActive(false);
			m_Item.SetActive(true);
			m_LevelUI.spriteName="N";
			if (i_shirei=="Peeling") {
				m_Item.spriteName="IT3002";
				// A true i_isShow picks the smaller size, e.g. Peeling drops from 130x104 to
				// 100x80.
				m_Item.width = !i_isShow ? 130 : 100;
				m_Item.height = !i_isShow ? 104 : 80;
			} else {
				m_Item.spriteName="o7a";
				m_Item.width = !i_isShow ? 128 : 80;
				m_Item.height = !i_isShow ? 122 : 76;
			}
		} else if (i_shirei=="SmallBox" || i_shirei=="MiddleBox" || i_shirei=="BigBox") {
			if (m_Equipment!=null) {
				m_Equipment.SetActive(false);
			}
			m_Item.SetActive(true);
			m_Item.spriteName="icona006";
			// The box kind picks the badge; anything that reaches the else here is BigBox.
			if (i_shirei=="SmallBox") {
				m_LevelUI.spriteName="Box1";
			} else if (i_shirei=="MiddleBox") {
				m_LevelUI.spriteName="Box5";
			} else {
				m_LevelUI.spriteName="Box10";
			}
		} else {
			m_Equipment.SetActive(true);
			// Equipment shows no item icon, so one left by an earlier offer in this slot is hidden.
			m_Item.SetActive(false);
			// The badge follows the grade string: NormalWP gives N, RareWP gives R, and any other
			// grade gives SSR.
			if (i_readme=="NormalWP") {
				m_LevelUI.spriteName="N";
			} else if (i_readme=="RareWP") {
				m_LevelUI.spriteName="R";
			} else {
				m_LevelUI.spriteName="SSR";
			}
			// Replace strips every "WP" from the kind, so a kind "AxeWP" looks up the sprite
			// "Axe".
			m_Equipment.spriteName = i_shirei.Replace("WP",string.Empty);
		}
		gameObject.SetActive(true);
	}
	public void CloseUI() {
		gameObject.SetActive(false);
	}
	public void OpenUI() {
		gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Levels 0 and 1 share Level1 and 2 gives Level2. Any other value, including a negative one,
	/// falls through to Level3.
	/// </summary>
	public string SetForm(int i_EMlevel) {
		if (i_EMlevel == 0 || i_EMlevel == 1) {
			return "Level1";
		} else if (i_EMlevel == 2) {
			return "Level2";
		} else {
			return "Level3";
		}
	}
	/// <summary>
	/// Peeling, PetRandomUP, NormalWP and SmallBox give Level1, while RareWP and MiddleBox give
	/// Level2. Any other string, BigBox and null included, gives Level3.
	/// </summary>
	public string SetForm(string i_EMlevel) {
		if (i_EMlevel=="Peeling" || i_EMlevel == "PetRandomUP") {
			return "Level1";
		} else if (i_EMlevel == "NormalWP" || i_EMlevel=="SmallBox") {
			return "Level1";
		} else if (i_EMlevel == "RareWP" || i_EMlevel=="MiddleBox") {
			return "Level2";
		} else {
			return "Level3";
		}
	}
	/// <summary>
	/// Bonus text for one equipment type: field 2 times (field 4 plus spent points). Each type
	/// reads its points from its own offset in m_EMPoints (0, 26, 34, 43, 50, 54), matching
	/// typeOffset in EquipmentLevelUP.
	/// </summary>
	public string SetAby(int i_shirei) {
		// With a buff multiplier above 1, the product is multiplied again and wrapped in an
		// [FF9900]...[-] colour tag; otherwise it is shown plain. Example: field 2 = 3, field 4 =
		// 2, points = 5 and buff 2 give 3*2*(2+5) = 42%.
		switch (i_shirei) {
		// Only type 0 puts a "+" between the label and the number.
		case 0:
			if((int)HeroForm.instance.m_ChangeBuffEMAby  > 1) {		
				return TextLocalization.Language.text("cohtap032") + "+[FF9900]"+ Mathf.FloorToInt((int.Parse(EquipmentForm.GetEMHave(i_shirei, m_EMNumber, 2))* (int)HeroForm.instance.m_ChangeBuffEMAby*( int.Parse(EquipmentForm.GetEMHave(i_shirei, m_EMNumber, 4)) + EquipmentForm.instance.m_EMPoints[m_EMNumber]))) + "%[-]";
			}
			return TextLocalization.Language.text("cohtap032") +"+"+int.Parse(EquipmentForm.GetEMHave(i_shirei, m_EMNumber, 2))*( int.Parse(EquipmentForm.GetEMHave(i_shirei, m_EMNumber, 4)) + EquipmentForm.instance.m_EMPoints[m_EMNumber]) + "%";
		case 1:
			if((int)HeroForm.instance.m_ChangeBuffEMAby  > 1) {
				return TextLocalization.Language.text("cohtap127") +"[FF9900]"+ Mathf.FloorToInt((int.Parse(EquipmentForm.GetEMHave(i_shirei, m_EMNumber, 2))* (int)HeroForm.instance.m_ChangeBuffEMAby*( int.Parse(EquipmentForm.GetEMHave(i_shirei, m_EMNumber, 4)) + EquipmentForm.instance.m_EMPoints[m_EMNumber + 26]))) + "%[-]";
			}
			return TextLocalization.Language.text("cohtap127") + int.Parse(EquipmentForm.GetEMHave(i_shirei, m_EMNumber, 2))*( int.Parse(EquipmentForm.GetEMHave(i_shirei, m_EMNumber, 4)) + EquipmentForm.instance.m_EMPoints[m_EMNumber + 26]) + "%";
		case 2:
			if((int)HeroForm.instance.m_ChangeBuffEMAby  > 1) {
				return TextLocalization.Language.text("cohtap126") +"[FF9900]"+ Mathf.FloorToInt((int.Parse(EquipmentForm.GetEMHave(i_shirei, m_EMNumber, 2))* (int)HeroForm.instance.m_ChangeBuffEMAby*( int.Parse(EquipmentForm.GetEMHave(i_shirei, m_EMNumber, 4)) + EquipmentForm.instance.m_EMPoints[m_EMNumber + 34]))) + "%[-]";
			}
			return TextLocalization.Language.text("cohtap126") + int.Parse(EquipmentForm.GetEMHave(i_shirei, m_EMNumber, 2))*( int.Parse(EquipmentForm.GetEMHave(i_shirei, m_EMNumber, 4)) + EquipmentForm.instance.m_EMPoints[m_EMNumber + 34]) + "%"; 
		case 3:
			if((int)HeroForm.instance.m_ChangeBuffEMAby  > 1) {
				return TextLocalization.Language.text("cohtap118") +"[FF9900]"+ Mathf.FloorToInt((int.Parse(EquipmentForm.GetEMHave(i_shirei, m_EMNumber, 2))* (int)HeroForm.instance.m_ChangeBuffEMAby*( int.Parse(EquipmentForm.GetEMHave(i_shirei, m_EMNumber, 4)) + EquipmentForm.instance.m_EMPoints[m_EMNumber + 43]))) + "%[-]";
			}
			return TextLocalization.Language.text("cohtap118") +int.Parse(EquipmentForm.GetEMHave(i_shirei, m_EMNumber, 2))*( int.Parse(EquipmentForm.GetEMHave(i_shirei, m_EMNumber, 4)) + EquipmentForm.instance.m_EMPoints[m_EMNumber + 43]) + "%";
		case 4:
			if((int)HeroForm.instance.m_ChangeBuffEMAby  > 1) {
				return TextLocalization.Language.text("cohtap123") +"[FF9900]"+ Mathf.FloorToInt((int.Parse(EquipmentForm.GetEMHave(i_shirei, m_EMNumber, 2))* (int)HeroForm.instance.m_ChangeBuffEMAby*( int.Parse(EquipmentForm.GetEMHave(i_shirei, m_EMNumber, 4)) + EquipmentForm.instance.m_EMPoints[m_EMNumber + 50]))) + "%[-]";
			}
			return TextLocalization.Language.text("cohtap123") + int.Parse(EquipmentForm.GetEMHave(i_shirei, m_EMNumber, 2))*( int.Parse(EquipmentForm.GetEMHave(i_shirei, m_EMNumber, 4)) + EquipmentForm.instance.m_EMPoints[m_EMNumber + 50]) + "%" ;
		// Type 5 lands here, and so does any other value, using offset 54.
		default:
			if((int)HeroForm.instance.m_ChangeBuffEMAby  > 1) {
				return TextLocalization.Language.text("cohtap125") +"[FF9900]"+ Mathf.FloorToInt((int.Parse(EquipmentForm.GetEMHave(i_shirei, m_EMNumber, 2))* (int)HeroForm.instance.m_ChangeBuffEMAby*( int.Parse(EquipmentForm.GetEMHave(i_shirei, m_EMNumber, 4)) + EquipmentForm.instance.m_EMPoints[m_EMNumber + 54]))) + "%[-]";
			}
			return TextLocalization.Language.text("cohtap125") + int.Parse(EquipmentForm.GetEMHave(i_shirei, m_EMNumber, 2))*( int.Parse(EquipmentForm.GetEMHave(i_shirei, m_EMNumber, 4)) + EquipmentForm.instance.m_EMPoints[m_EMNumber + 54]) + "%";
		}
	}
}
