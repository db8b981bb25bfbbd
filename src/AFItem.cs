/*
 * Shows one owned artifact as a row in an upgrade list. The static table row comes from GetAFData,
 * keyed by artifact number, and the owned row comes from GetAFHave, keyed by slot index
 * m_ItemNumber; together they fill the name, level, two effect texts and the crystal cost of the
 * next level into NGUI labels. The level-up button is greyed and its collider disabled at the cap
 * or when the cost can't be paid. A tap sends a buy query to the game server; on success the
 * callback raises the stored level string, pays and reports the cost, and calls SetLevelUP to
 * redraw the row and refresh the pet and hero items. SetAbility writes this artifact's effect into
 * a shared ArtifactForm field and then rebuilds every owned slot's DPS entry and their total.
 * SetInfo must run first, because it stores m_AFNumber, which every later method reuses together
 * with m_ItemNumber.
 */
using UnityEngine;

public class AFItem : MonoBehaviour {
	public UILabel m_AFName,m_AFLv,m_AFResult1,m_AFResult2;
	public UISprite m_AFIcon;
	/// <summary>
	/// Artifact number, stored by SetInfo; it selects the table row, the icon, the effect text
	/// branch, the ArtifactForm field set by SetAbility and the server item id.
	/// </summary>
	public int m_AFNumber;
	public GameObject m_Btn;
	public UILabel m_SpendLabel;
	/// <summary>
	/// Slot index in the owned list, not the artifact number; it indexes GetAFHave rows and the
	/// EquipmentForm.m_AFPoints entry for this row.
	/// </summary>
	public int m_ItemNumber;
	/// <summary>
	/// Detail panel; OnInfo passes it both the artifact number and the slot index.
	/// </summary>
	public AFInfo m_AFInfo;
	public GameObject m_InfoBtn;
	// Use this for initialization
	void Start () {
		// Click handlers are bound once here; every other method only toggles the button's
		// collider and colour and never rebinds them.
		UIEventListener.Get(m_Btn).onClick = OnLevelUP;
		UIEventListener.Get(m_InfoBtn).onClick = OnInfo;
	}
	/// <summary>
	/// Hides the row; SetInfo shows it again as its last step.
	/// </summary>
	public void CloseUI(){
		this.gameObject.SetActive(false);
	}
	/// <summary>
	/// Fills the whole row for artifact i_AFNumber and then activates it. Owned columns used are 1
	/// (a localization key for the name) and 2 (the level as a string); table columns are 3 (level
	/// cap), 4 and 6 (base and step of the first effect), 5 and 7 (base and step of the second), 8
	/// (base cost) and 9 (cost exponent). Every value is parsed from a string on each call, so a
	/// non-numeric cell throws here.
	/// </summary>
	public void SetInfo(int i_AFNumber){
		m_AFNumber = i_AFNumber;
		m_AFName.text = TextLocalization.Language.text(ArtifactForm.instance.GetAFHave(m_ItemNumber,1));
		SetIcon(m_AFNumber);
		// The level label takes one of three forms. When the hero buff is positive and the cap is
		// above 9000, the bracket sums equipment, shared and buff levels with an extra colour
		// code. When only the equipment bonuses are positive and the cap is above 9000, the
		// bracket sums those two. Otherwise only the level shows. Example: level 5, m_AFPoints 2,
		// m_AllAFPoints 1, buff 0, cap 9999 gives "5(+3)" inside the outer colour tags.
		if((int)HeroForm.instance.m_ChangeBuffAFLeveUp > 0 && int.Parse(ArtifactForm.instance.GetAFData(m_AFNumber,3)) > 9000)
			m_AFLv.text = "[00FFF4FF]" + ArtifactForm.instance.GetAFHave(m_ItemNumber,2) + "([5599FF]+" + ((int)EquipmentForm.instance.m_AFPoints[m_ItemNumber] + (int)EquipmentForm.instance.m_AllAFPoints + (int)HeroForm.instance.m_ChangeBuffAFLeveUp) + "[-])[-]";
		else if (((int)EquipmentForm.instance.m_AFPoints[m_ItemNumber] > 0 || (int)EquipmentForm.instance.m_AllAFPoints > 0) && int.Parse(ArtifactForm.instance.GetAFData(m_AFNumber,3)) > 9000)
			m_AFLv.text = "[00FFF4FF]" + ArtifactForm.instance.GetAFHave(m_ItemNumber,2) + "(+" + ((int)EquipmentForm.instance.m_AFPoints[m_ItemNumber] + (int)EquipmentForm.instance.m_AllAFPoints) + ")[-]";
		else
			m_AFLv.text = "[00FFF4FF]" + ArtifactForm.instance.GetAFHave(m_ItemNumber,2) + "[-]";
		// SetResult1 builds the localized first-effect line from the same level and bonus values
		// used here.
		m_AFResult1.text = SetResult1(m_AFNumber);
		// The second effect's base value is column 5 plus (level - 1) times column 7, without
		// bonus levels. Example: base 10, step 2, level 5 gives 10 + 4 * 2 = 18.
		int i_Result2 = int.Parse(ArtifactForm.instance.GetAFData(m_AFNumber,5)) + (int.Parse(ArtifactForm.instance.GetAFHave(m_ItemNumber,2))-1) * int.Parse(ArtifactForm.instance.GetAFData(m_AFNumber,7));
		// This is the bonus part shown in brackets: all bonus levels times the same step. With 3
		// bonus levels and step 2 it is 6, so the label reads "+18(+6)%" followed by the localized
		// suffix.
		int i_Result3 = ((int)EquipmentForm.instance.m_AFPoints[m_ItemNumber] + (int)EquipmentForm.instance.m_AllAFPoints + (int)HeroForm.instance.m_ChangeBuffAFLeveUp) * int.Parse(ArtifactForm.instance.GetAFData(m_AFNumber,7));
		// This uses the same three-way choice as the level label, so the bracketed bonus appears
		// only when the cap is above 9000; otherwise only i_Result2 is shown.
		if((int)HeroForm.instance.m_ChangeBuffAFLeveUp > 0 && int.Parse(ArtifactForm.instance.GetAFData(m_AFNumber,3)) > 9000)
			m_AFResult2.text = "+" + i_Result2 + "([0077FF]+" + i_Result3 + "[-])% " + TextLocalization.Language.text("cohtap032");
		else if (((int)EquipmentForm.instance.m_AFPoints[m_ItemNumber] > 0 || (int)EquipmentForm.instance.m_AllAFPoints > 0) && int.Parse(ArtifactForm.instance.GetAFData(m_AFNumber,3)) > 9000)
			m_AFResult2.text = "+" + i_Result2 + "(+" + i_Result3 + ")% " + TextLocalization.Language.text("cohtap032");
		else
			m_AFResult2.text = "+" + i_Result2 + "%" + TextLocalization.Language.text("cohtap032");
			
		// The next level's cost is round(col8 * (level + 1) ^ col9). Example: level 4, base 100,
		// exponent 1.5 gives round(100 * 5^1.5) = round(1118.03) = 1118 crystals.
		float i_Level,i_Max_Level,i_Final_Coin,i_Multiplier;
		i_Level = float.Parse(ArtifactForm.instance.GetAFHave(m_ItemNumber,2)) + 1;
		i_Max_Level = int.Parse(ArtifactForm.instance.GetAFData(m_AFNumber,3));
		i_Final_Coin = float.Parse(ArtifactForm.instance.GetAFData(m_AFNumber,8));
		i_Multiplier = float.Parse(ArtifactForm.instance.GetAFData(m_AFNumber,9));
		// i_Level already has 1 added, so subtracting 1 compares the stored level with the cap; at
		// the cap, the "maxlv" text replaces the cost. The disabled collider is what blocks taps;
		// the grey colour is only visual.
		if(i_Level - 1 == i_Max_Level){
			m_SpendLabel.text = TextLocalization.Language.text("maxlv");
			m_Btn.GetComponent<BoxCollider>().enabled = false;
			NguiUtil.SetColor(m_Btn.GetComponent<UISprite>(), Color.gray);
		}else{
			// The cost expression is evaluated twice, once for the label and once for the
			// affordability check, so any change to the formula must be made in both places and in
			// OnLevelUP and ItemAFLvUp.
			m_SpendLabel.text = Mathf.RoundToInt(i_Final_Coin * Mathf.Pow(i_Level,i_Multiplier)).ToString();
			// The button is enabled only when the player can afford the cost at the moment this
			// runs; the check is not repeated until SetInfo or SetLevelUP runs again.
			if(PXSave.canAfford(new ItemCost(InGameCurrency.TransCrystal, Mathf.RoundToInt(i_Final_Coin * Mathf.Pow(i_Level,i_Multiplier)))))
			{
				m_Btn.GetComponent<BoxCollider>().enabled = true;
				NguiUtil.SetColor(m_Btn.GetComponent<UISprite>(), Color.white);
			}else{
				m_Btn.GetComponent<BoxCollider>().enabled = false;
				NguiUtil.SetColor(m_Btn.GetComponent<UISprite>(), Color.gray);
			}
		}
		// SetAbility stores the current value in ArtifactForm and rebuilds the DPS totals before
		// the row becomes visible.
		SetAbility(m_AFNumber);
		this.gameObject.SetActive(true);
	}
	/// <summary>
	/// Redraws the row after a successful purchase, using the m_AFNumber stored earlier by SetInfo.
	/// Unlike SetInfo, it does not activate the object, it redraws every summoned pet item and the
	/// hero skill item, and it disables the button when the level is at or above the cap.
	/// </summary>
	public void SetLevelUP(){
		m_AFName.text = TextLocalization.Language.text(ArtifactForm.instance.GetAFHave(m_ItemNumber,1));
		SetIcon(m_AFNumber);
		if((int)HeroForm.instance.m_ChangeBuffAFLeveUp > 0 && int.Parse(ArtifactForm.instance.GetAFData(m_AFNumber,3)) > 9000)
			m_AFLv.text = "[00FFF4FF]" + ArtifactForm.instance.GetAFHave(m_ItemNumber,2) + "([5599FF]+" + ((int)EquipmentForm.instance.m_AFPoints[m_ItemNumber] + (int)EquipmentForm.instance.m_AllAFPoints + (int)HeroForm.instance.m_ChangeBuffAFLeveUp) + "[-])[-]";
		else if (((int)EquipmentForm.instance.m_AFPoints[m_ItemNumber] > 0 || (int)EquipmentForm.instance.m_AllAFPoints > 0) && int.Parse(ArtifactForm.instance.GetAFData(m_AFNumber,3)) > 9000)
			m_AFLv.text = "[00FFF4FF]" + ArtifactForm.instance.GetAFHave(m_ItemNumber,2) + "(+" + ((int)EquipmentForm.instance.m_AFPoints[m_ItemNumber] + (int)EquipmentForm.instance.m_AllAFPoints) + ")[-]";
		else
			m_AFLv.text = "[00FFF4FF]" + ArtifactForm.instance.GetAFHave(m_ItemNumber,2) + "[-]";
		m_AFResult1.text = SetResult1(m_AFNumber);
		
		// These formulas repeat SetInfo's; keep the two methods in step when changing either.
		int i_Result2 = int.Parse(ArtifactForm.instance.GetAFData(m_AFNumber,5)) + (int.Parse(ArtifactForm.instance.GetAFHave(m_ItemNumber,2))-1) * int.Parse(ArtifactForm.instance.GetAFData(m_AFNumber,7));
		int i_Result3 = ((int)EquipmentForm.instance.m_AFPoints[m_ItemNumber] + (int)EquipmentForm.instance.m_AllAFPoints + (int)HeroForm.instance.m_ChangeBuffAFLeveUp) * int.Parse(ArtifactForm.instance.GetAFData(m_AFNumber,7));
		if((int)HeroForm.instance.m_ChangeBuffAFLeveUp > 0 && int.Parse(ArtifactForm.instance.GetAFData(m_AFNumber,3)) > 9000)
			m_AFResult2.text = "+" + i_Result2 + "([0077FF]+" + i_Result3 + "[-])% " + TextLocalization.Language.text("cohtap032");
		else if (((int)EquipmentForm.instance.m_AFPoints[m_ItemNumber] > 0 || (int)EquipmentForm.instance.m_AllAFPoints > 0) && int.Parse(ArtifactForm.instance.GetAFData(m_AFNumber,3)) > 9000)
			m_AFResult2.text = "+" + i_Result2 + "(+" + i_Result3 + ")% " + TextLocalization.Language.text("cohtap032");
		else
			m_AFResult2.text = "+" + i_Result2 + "%" + TextLocalization.Language.text("cohtap032");
		
		float i_Level,i_Max_Level,i_Final_Coin,i_Multiplier;
		// ItemAFLvUp has already written the raised level, so this cost is the price of the level
		// after it.
		i_Level = float.Parse(ArtifactForm.instance.GetAFHave(m_ItemNumber,2)) + 1;
		i_Max_Level = int.Parse(ArtifactForm.instance.GetAFData(m_AFNumber,3));
		i_Final_Coin = float.Parse(ArtifactForm.instance.GetAFData(m_AFNumber,8));
		i_Multiplier = float.Parse(ArtifactForm.instance.GetAFData(m_AFNumber,9));
		// SetAbility runs before the pet and hero items are redrawn, so ArtifactForm already holds
		// the new values when their SetItem calls run.
		SetAbility(m_AFNumber);
		// Each summoned pet item is redrawn from PetForm's level, state and evolution for its own
		// number.
		foreach (PetItem pet in PxTapGameControl.instance.m_Clontrol.m_SummonPetField.m_Item) {
			pet.SetItem(PetForm.GetLv(pet.m_Number),PetForm.GetPetState(pet.m_Number),PetForm.GetEvolution(pet.m_Number));
		}
		
		// The hero skill item is redrawn with the current character and hero level.
		PxTapGameControl.instance.m_Clontrol.m_CharacterSkillField.m_HeroItem.SetItem(PxTapGameControl.instance.m_Character,(int)HeroForm.instance.m_CharacterLV);

		// This uses >= rather than SetInfo's ==, so a stored level above the cap also shows
		// "maxlv" and keeps the button off.
		if(i_Level - 1 >= i_Max_Level){
			m_SpendLabel.text = TextLocalization.Language.text("maxlv");
			m_Btn.GetComponent<BoxCollider>().enabled = false;
			NguiUtil.SetColor(m_Btn.GetComponent<UISprite>(), Color.gray);
		}else{
			m_SpendLabel.text = Mathf.RoundToInt(i_Final_Coin * Mathf.Pow(i_Level,i_Multiplier)).ToString();
			if(PXSave.canAfford(new ItemCost(InGameCurrency.TransCrystal, Mathf.RoundToInt(i_Final_Coin * Mathf.Pow(i_Level,i_Multiplier)))))
			{
				m_Btn.GetComponent<BoxCollider>().enabled = true;
				NguiUtil.SetColor(m_Btn.GetComponent<UISprite>(), Color.white);
			}else{
				m_Btn.GetComponent<BoxCollider>().enabled = false;
				NguiUtil.SetColor(m_Btn.GetComponent<UISprite>(), Color.gray);
			}
		}
	}
	/// <summary>
	/// Rewrites only the texts that depend on language after a switch: the name, the second effect
	/// line and the first effect line. The level label, icon, cost and button state are left as
	/// they are. It needs m_AFNumber to be set by a prior SetInfo.
	/// </summary>
	public void SetLang(){
		m_AFName.text = TextLocalization.Language.text(ArtifactForm.instance.GetAFHave(m_ItemNumber,1));
		
		int i_Result2 = int.Parse(ArtifactForm.instance.GetAFData(m_AFNumber,5)) + (int.Parse(ArtifactForm.instance.GetAFHave(m_ItemNumber,2))-1) * int.Parse(ArtifactForm.instance.GetAFData(m_AFNumber,7));
		int i_Result3 = ((int)EquipmentForm.instance.m_AFPoints[m_ItemNumber] + (int)EquipmentForm.instance.m_AllAFPoints + (int)HeroForm.instance.m_ChangeBuffAFLeveUp) * int.Parse(ArtifactForm.instance.GetAFData(m_AFNumber,7));
		if((int)HeroForm.instance.m_ChangeBuffAFLeveUp > 0 && int.Parse(ArtifactForm.instance.GetAFData(m_AFNumber,3)) > 9000)
			m_AFResult2.text = "+" + i_Result2 + "([0077FF]+" + i_Result3 + "[-])% " + TextLocalization.Language.text("cohtap032");
		else if (((int)EquipmentForm.instance.m_AFPoints[m_ItemNumber] > 0 || (int)EquipmentForm.instance.m_AllAFPoints > 0) && int.Parse(ArtifactForm.instance.GetAFData(m_AFNumber,3)) > 9000)
			m_AFResult2.text = "+" + i_Result2 + "(+" + i_Result3 + ")% " + TextLocalization.Language.text("cohtap032");
		else
			m_AFResult2.text = "+" + i_Result2 + "%" + TextLocalization.Language.text("cohtap032");
		// The first effect line is built last here, the reverse of the order in SetInfo; the two
		// lines are independent, so the order doesn't affect the result.
		m_AFResult1.text = SetResult1(m_AFNumber);
	}
	/// <summary>
	/// The collider is disabled at once so repeated taps cannot send several buy queries. It is
	/// re-enabled only by SetLevelUP after success, or by a later SetInfo.
	/// </summary>
	void OnLevelUP(GameObject i_go){
		// The sound plays on every tap, even when the checks below send no purchase.
		DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("LevelUp");
		m_Btn.GetComponent<BoxCollider>().enabled = false;
		int level,max_level;
		double cost;
		// Both values are parsed from strings. The purchase is requested only while the stored
		// level is below the cap and the cost is affordable.
		level = int.Parse(ArtifactForm.instance.GetAFHave(m_ItemNumber,2));
		max_level = int.Parse(ArtifactForm.instance.GetAFData(m_AFNumber,3));
		// Same cost formula as in SetInfo, computed from the stored level + 1.
		cost = Mathf.RoundToInt(float.Parse(ArtifactForm.instance.GetAFData(m_AFNumber,8)) * Mathf.Pow(float.Parse(ArtifactForm.instance.GetAFHave(m_ItemNumber,2)) + 1,float.Parse(ArtifactForm.instance.GetAFData(m_AFNumber,9))));
		
		// If either check fails, nothing is sent and no notice is shown, and the collider disabled
		// above stays off.
		if(level < max_level && PXSave.canAfford(new ItemCost(InGameCurrency.TransCrystal, cost)))
		{
			// The server item id is "AF" plus the artifact number padded to three digits, so
			// artifact 7 gives "AF007", with quantity 1. ItemAFLvUp handles the reply.
			ZallaDexLogin.GameServer.itemQuery(new ZallaDexLogin.ItemQuery(ZallaDexLogin.ItemAction.buy, "AF" + (m_AFNumber).ToString("000"),1), ItemAFLvUp);
		}
	}
	/// <summary>
	/// Handles the server's reply to the buy query; a null error means success. The level and the
	/// cost are not carried over from OnLevelUP but are read again here.
	/// </summary>
	void ItemAFLvUp(string error, string message)
	{
		if (error == null)
		{
			int level;
			double cost;
			level = int.Parse(ArtifactForm.instance.GetAFHave(m_ItemNumber,2));
			// The cost is recomputed from the level before it is raised, so it equals the price
			// OnLevelUP checked as long as the stored level has not changed in between.
			cost = Mathf.RoundToInt(float.Parse(ArtifactForm.instance.GetAFData(m_AFNumber,8)) * Mathf.Pow(float.Parse(ArtifactForm.instance.GetAFHave(m_ItemNumber,2)) + 1,float.Parse(ArtifactForm.instance.GetAFData(m_AFNumber,9))));
			// The raised level is written back as a string into owned column 2, which every later
			// lookup parses. Example: "4" becomes "5".
			level++;
			
			//UI
			ArtifactForm.instance.m_AFHave[m_ItemNumber,2] = level.ToString();

			// The local crystal balance is reduced first, then the same amount is reported to the
			// server as a spend, with UpdateUI as that query's callback.
			PXSave.pay(InGameCurrency.TransCrystal,cost);
			ZallaDexLogin.GameServer.statsQuery(new ZallaDexLogin.StatsQuery(ZallaDexLogin.StatsAction.spend, "TransCrystal", cost), PxTapGameControl.instance.UpdateUI);
			
			// SetLevelUP redraws with the new level and recomputes the button state; this is what
			// re-enables the collider after a successful purchase.
			SetLevelUP();
		}
		else
		{
			// On error, the level and the balance stay unchanged and a localized notice is shown;
			// the button stays disabled until the row is redrawn.
			TextEffect.Notice(TextLocalization.Language.text("confirmResumeGame"));
		}
	}
	/// <summary>
	/// Opens the detail panel; it needs the artifact number stored by SetInfo.
	/// </summary>
	void OnInfo(GameObject i_go){
		DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Click");
		m_AFInfo.OpenUI(m_AFNumber,m_ItemNumber);
	}
	/// <summary>
	/// Maps each artifact number from 0 to 29 to a sprite name. Any other number leaves the sprite
	/// that was set before in place.
	/// </summary>
	void SetIcon(int i_AFNumber){
		if(i_AFNumber == 0)
			m_AFIcon.spriteName = "IT3027";
		else if(i_AFNumber == 1)
			m_AFIcon.spriteName = "IT3028";
		else if(i_AFNumber == 2)
			m_AFIcon.spriteName = "IT3057";
		else if(i_AFNumber == 3)
			m_AFIcon.spriteName = "IT3029";
		else if(i_AFNumber == 4)
			m_AFIcon.spriteName = "IT3058";
		else if(i_AFNumber == 5)
			m_AFIcon.spriteName = "IT3026";
		else if(i_AFNumber == 6)
			m_AFIcon.spriteName = "IT3069";
		else if(i_AFNumber == 7)
			m_AFIcon.spriteName = "IT3031";
		else if(i_AFNumber == 8)
			m_AFIcon.spriteName = "IT3056";
		else if(i_AFNumber == 9)
			m_AFIcon.spriteName = "IT3030";
		else if(i_AFNumber == 10)
			m_AFIcon.spriteName = "IT3060";
		else if(i_AFNumber == 11)
			m_AFIcon.spriteName = "IT1004";
		else if(i_AFNumber == 12)
			m_AFIcon.spriteName = "IT3020";
		else if(i_AFNumber == 13)
			m_AFIcon.spriteName = "IT3070";
		else if(i_AFNumber == 14)
			m_AFIcon.spriteName = "IT3066";
		else if(i_AFNumber == 15)
			m_AFIcon.spriteName = "IT2015";
		else if(i_AFNumber == 16)
			m_AFIcon.spriteName = "IT2016";
		else if(i_AFNumber == 17)
			m_AFIcon.spriteName = "IT3038";
		else if(i_AFNumber == 18)
			m_AFIcon.spriteName = "IT0001";
		else if(i_AFNumber == 19)
			m_AFIcon.spriteName = "IT3049";
		else if(i_AFNumber == 20)
			m_AFIcon.spriteName = "IT2014";
		else if(i_AFNumber == 21)
			m_AFIcon.spriteName = "IT0002";
		else if(i_AFNumber == 22)
			m_AFIcon.spriteName = "IT3032";
		else if(i_AFNumber == 23)
			m_AFIcon.spriteName = "IT2011";
		else if(i_AFNumber == 24)
			m_AFIcon.spriteName = "IT3012";
		else if(i_AFNumber == 25)
			m_AFIcon.spriteName = "IT3071";
		else if(i_AFNumber == 26)
			m_AFIcon.spriteName = "IT0003";
		else if(i_AFNumber == 27)
			m_AFIcon.spriteName = "IT3001";
		else if(i_AFNumber == 28)
			m_AFIcon.spriteName = "IT4062";
		else if(i_AFNumber == 29)
			m_AFIcon.spriteName = "IT3064";
	}
	/// <summary>
	/// Builds the first-effect line. Result1 is column 4 plus (level - 1) times column 6, and
	/// Result2 is all bonus levels times column 6. Example: base 1.5, step 0.5, level 3 gives
	/// Result1 = 2.5; with 2 bonus levels, Result2 = 1, shown as "2.5(+1)%" after the localized
	/// text. The values are floats, so fractional steps keep their decimals.
	/// </summary>
	string SetResult1(int i_AFNumber){
		float Result1 = float.Parse(ArtifactForm.instance.GetAFData(i_AFNumber,4)) + (float.Parse(ArtifactForm.instance.GetAFHave(m_ItemNumber,2))-1) * float.Parse(ArtifactForm.instance.GetAFData(i_AFNumber,6));
		float Result2 = ((int)EquipmentForm.instance.m_AFPoints[m_ItemNumber] + (int)EquipmentForm.instance.m_AllAFPoints + (int)HeroForm.instance.m_ChangeBuffAFLeveUp) * float.Parse(ArtifactForm.instance.GetAFData(i_AFNumber,6));
		// Each branch picks a localization key by artifact number. Inside each branch, a cap below
		// 9000 shows only Result1; otherwise the buff case, then the equipment case, then the
		// plain case is used, matching the level label. Branches 0 to 2 also replace "[skill]" in
		// the text with a skill name whose key is a fixed prefix plus m_Character.
		if(i_AFNumber == 0)
		{
			//"cohtap138":"Reduce [skill] cooldown [RW]."
			if(int.Parse(ArtifactForm.instance.GetAFData(i_AFNumber,3)) < 9000)
				return TextLocalization.Language.text("cohtap138").Replace("[skill]", TextLocalization.Language.text("cohtap002" + PxTapGameControl.instance.m_Character)) + Result1 + "%";
			else if((int)HeroForm.instance.m_ChangeBuffAFLeveUp > 0)
				return TextLocalization.Language.text("cohtap138").Replace("[skill]", TextLocalization.Language.text("cohtap002" + PxTapGameControl.instance.m_Character)) + Result1 + "([0077FF]+" + Result2 + "[-])%" ;
			else if((int)EquipmentForm.instance.m_AFPoints[m_ItemNumber] > 0 || (int)EquipmentForm.instance.m_AllAFPoints > 0)
				return TextLocalization.Language.text("cohtap138").Replace("[skill]", TextLocalization.Language.text("cohtap002" + PxTapGameControl.instance.m_Character)) + Result1 + "(+" + Result2 + ")%" ;
			else
				return TextLocalization.Language.text("cohtap138").Replace("[skill]", TextLocalization.Language.text("cohtap002" + PxTapGameControl.instance.m_Character)) + Result1 + "%";
		}else if(i_AFNumber == 1)
		{
			//“cohtap133”: “Reduce [skill] Heal CD [RW]”
			if(int.Parse(ArtifactForm.instance.GetAFData(i_AFNumber,3)) < 9000)
				return TextLocalization.Language.text("cohtap133").Replace("[skill]", TextLocalization.Language.text("cohtap004" + PxTapGameControl.instance.m_Character)) + Result1 + "%";
			else if((int)HeroForm.instance.m_ChangeBuffAFLeveUp > 0)
				return TextLocalization.Language.text("cohtap133").Replace("[skill]", TextLocalization.Language.text("cohtap004" + PxTapGameControl.instance.m_Character)) + Result1 + "([0077FF]+" + Result2 + "[-])%" ;
			else if((int)EquipmentForm.instance.m_AFPoints[m_ItemNumber] > 0 || (int)EquipmentForm.instance.m_AllAFPoints > 0)
				return TextLocalization.Language.text("cohtap133").Replace("[skill]", TextLocalization.Language.text("cohtap004" + PxTapGameControl.instance.m_Character)) + Result1 + "(+" + Result2 + ")%";
			else
				return TextLocalization.Language.text("cohtap133").Replace("[skill]", TextLocalization.Language.text("cohtap004" + PxTapGameControl.instance.m_Character)) + Result1 + "%";
		}else if(i_AFNumber == 2)
		{
			//"cohtap131":"Increase [skill] Heal Effect [RW]."
			if(int.Parse(ArtifactForm.instance.GetAFData(i_AFNumber,3)) < 9000)
				return TextLocalization.Language.text("cohtap131").Replace("[skill]", TextLocalization.Language.text("cohtap004" + PxTapGameControl.instance.m_Character)) + Result1 + "%";
			else if((int)HeroForm.instance.m_ChangeBuffAFLeveUp > 0)
				return TextLocalization.Language.text("cohtap131").Replace("[skill]", TextLocalization.Language.text("cohtap004" + PxTapGameControl.instance.m_Character)) + Result1 + "([0077FF]+" + Result2 + "[-])%";
			else if((int)EquipmentForm.instance.m_AFPoints[m_ItemNumber] > 0 || (int)EquipmentForm.instance.m_AllAFPoints > 0)
				return TextLocalization.Language.text("cohtap131").Replace("[skill]", TextLocalization.Language.text("cohtap004" + PxTapGameControl.instance.m_Character)) + Result1 + "(+" + Result2 + ")%" ;
			else
				return TextLocalization.Language.text("cohtap131").Replace("[skill]", TextLocalization.Language.text("cohtap004" + PxTapGameControl.instance.m_Character)) + Result1 + "%";
		}else if(i_AFNumber == 3)
		{
			//"cohtap137":"Reduce Dragon Master Ascension Cooldowns [RW]."
			if(int.Parse(ArtifactForm.instance.GetAFData(i_AFNumber,3)) < 9000)
				return TextLocalization.Language.text("cohtap137") + Result1 + "%";
			else if((int)HeroForm.instance.m_ChangeBuffAFLeveUp > 0)
				return TextLocalization.Language.text("cohtap137") + Result1 + "([0077FF]+" + Result2 + "[-])%";
			else if((int)EquipmentForm.instance.m_AFPoints[m_ItemNumber] > 0 || (int)EquipmentForm.instance.m_AllAFPoints > 0)
				return TextLocalization.Language.text("cohtap137") + Result1 + "(+" + Result2 + ")%" ;
			else
				return TextLocalization.Language.text("cohtap137") + Result1 + "%";
		}else if(i_AFNumber == 4)
		{
			//cohtap134’: “Increase Dragon Master Heal Effect [RW]”
			if(int.Parse(ArtifactForm.instance.GetAFData(i_AFNumber,3)) < 9000)
				return TextLocalization.Language.text("cohtap134") + Result1 + "%";
			else if((int)HeroForm.instance.m_ChangeBuffAFLeveUp > 0)
				return TextLocalization.Language.text("cohtap134") + Result1 + "([0077FF]+" + Result2 + "[-])%";
			else if((int)EquipmentForm.instance.m_AFPoints[m_ItemNumber] > 0 || (int)EquipmentForm.instance.m_AllAFPoints > 0)
				return TextLocalization.Language.text("cohtap134") + Result1 + "(+" + Result2 + ")%" ;
			else
				return TextLocalization.Language.text("cohtap134") + Result1 + "%";
		}else if(i_AFNumber == 5)
		{
			//"cohtap128":"Reduce all Power Ups cooldown [RW]"
			if(int.Parse(ArtifactForm.instance.GetAFData(i_AFNumber,3)) < 9000)
				return TextLocalization.Language.text("cohtap128") + Result1 + "%";
			else if((int)HeroForm.instance.m_ChangeBuffAFLeveUp > 0)
				return TextLocalization.Language.text("cohtap128") + Result1 + "([0077FF]+" + Result2 + "[-])%";
			else if((int)EquipmentForm.instance.m_AFPoints[m_ItemNumber] > 0 || (int)EquipmentForm.instance.m_AllAFPoints > 0)
				return TextLocalization.Language.text("cohtap128") + Result1 + "(+" + Result2 + ")%";
			else
				return TextLocalization.Language.text("cohtap128") + Result1 + "%";
		}else if(i_AFNumber == 6)
		{
			//"cohtap142":"Increase Power Up Duration [RW]."
			if(int.Parse(ArtifactForm.instance.GetAFData(i_AFNumber,3)) < 9000)
				return TextLocalization.Language.text("cohtap142") + Result1 + "%";
			else if((int)HeroForm.instance.m_ChangeBuffAFLeveUp > 0)
				return TextLocalization.Language.text("cohtap142") + Result1 + "([0077FF]+" + Result2 + "[-])%" ;
			else if((int)EquipmentForm.instance.m_AFPoints[m_ItemNumber] > 0 || (int)EquipmentForm.instance.m_AllAFPoints > 0)
				return TextLocalization.Language.text("cohtap142") + Result1 + "(+" + Result2 + ")%";
			else
				return TextLocalization.Language.text("cohtap142") + Result1 + "%";
		}else if(i_AFNumber == 7)
		{
			//“cohtap117” : “강신 스킬 쿨타임 감소(%)” TO “Reduce Divinity cooldown [RW].”
			if(int.Parse(ArtifactForm.instance.GetAFData(i_AFNumber,3)) < 9000)
				return TextLocalization.Language.text("cohtap117") + Result1 + "%";
			else if((int)HeroForm.instance.m_ChangeBuffAFLeveUp > 0)
				return TextLocalization.Language.text("cohtap117") + Result1 + "([0077FF]+" + Result2 + "[-])%";	
			else if((int)EquipmentForm.instance.m_AFPoints[m_ItemNumber] > 0 || (int)EquipmentForm.instance.m_AllAFPoints > 0)
				return TextLocalization.Language.text("cohtap117") + Result1 + "(+" + Result2 + ")%";
			else
				return TextLocalization.Language.text("cohtap117") + Result1 + "%";
		}else if(i_AFNumber == 8)
		{
			//"cohtap116":"Increase Divinity duration (%)."
			if(int.Parse(ArtifactForm.instance.GetAFData(i_AFNumber,3)) < 9000)
				return TextLocalization.Language.text("cohtap116") + Result1 + "%";
			else if((int)HeroForm.instance.m_ChangeBuffAFLeveUp > 0)
				return TextLocalization.Language.text("cohtap116") + Result1 + "([0077FF]+" + Result2 + "[-])%";	
			else if((int)EquipmentForm.instance.m_AFPoints[m_ItemNumber] > 0 || (int)EquipmentForm.instance.m_AllAFPoints > 0)
				return TextLocalization.Language.text("cohtap116") + Result1 + "(+" + Result2 + ")%";
			else
				return TextLocalization.Language.text("cohtap116") + Result1 + "%";
		}else if(i_AFNumber == 9)
		{
			//"cohtap130" : "Increase Pet Build Up Effect (%) [RW]."
			if(int.Parse(ArtifactForm.instance.GetAFData(i_AFNumber,3)) < 9000)
				return TextLocalization.Language.text("cohtap130") + Result1 + "%";
			else if((int)HeroForm.instance.m_ChangeBuffAFLeveUp > 0)
				return TextLocalization.Language.text("cohtap130") + Result1 + "([0077FF]+" + Result2 + "[-])%";	
			else if((int)EquipmentForm.instance.m_AFPoints[m_ItemNumber] > 0 || (int)EquipmentForm.instance.m_AllAFPoints > 0)
				return TextLocalization.Language.text("cohtap130") + Result1 + "(+" + Result2 + ")%";
			else
				return TextLocalization.Language.text("cohtap130") + Result1 + "%";
		}else if(i_AFNumber == 10)
		{
			//"cohtap135":"Reduce Burst Cooldown [RW]"
			if(int.Parse(ArtifactForm.instance.GetAFData(i_AFNumber,3)) < 9000)
				return TextLocalization.Language.text("cohtap135") + Result1 + "%";
			else if((int)HeroForm.instance.m_ChangeBuffAFLeveUp > 0)
				return TextLocalization.Language.text("cohtap135") + Result1 + "([0077FF]+" + Result2 + "[-])%";	
			else if((int)EquipmentForm.instance.m_AFPoints[m_ItemNumber] > 0 || (int)EquipmentForm.instance.m_AllAFPoints > 0)
				return TextLocalization.Language.text("cohtap135") + Result1 + "(+" + Result2 + ")%";
			else
				return TextLocalization.Language.text("cohtap135") + Result1 + "%";
		}else if(i_AFNumber == 11)
		{
			//"cohtap123":"Critical chance ([RW]%)"
			if(int.Parse(ArtifactForm.instance.GetAFData(i_AFNumber,3)) < 9000)
				return TextLocalization.Language.text("cohtap123") + Result1 + "%";
			else if((int)HeroForm.instance.m_ChangeBuffAFLeveUp > 0)
				return TextLocalization.Language.text("cohtap123") + Result1 + "([0077FF]+" + Result2 + "[-])%";	
			else if((int)EquipmentForm.instance.m_AFPoints[m_ItemNumber] > 0 || (int)EquipmentForm.instance.m_AllAFPoints > 0)
				return TextLocalization.Language.text("cohtap123") + Result1 + "(+" + Result2 + ")%";
			else
				return TextLocalization.Language.text("cohtap123") + Result1 + "%";
		}else if(i_AFNumber == 12)
		{
			//“cohtap125”
			if(int.Parse(ArtifactForm.instance.GetAFData(i_AFNumber,3)) < 9000)
				return TextLocalization.Language.text("cohtap125") + Result1 + "%";
			else if((int)HeroForm.instance.m_ChangeBuffAFLeveUp > 0)
				return TextLocalization.Language.text("cohtap125") + Result1 + "([0077FF]+" + Result2 + "[-])%";	
			else if((int)EquipmentForm.instance.m_AFPoints[m_ItemNumber] > 0 || (int)EquipmentForm.instance.m_AllAFPoints > 0)
				return TextLocalization.Language.text("cohtap125") + Result1 + "(+" + Result2 + ")%";
			else
				return TextLocalization.Language.text("cohtap125") + Result1 + "%";
		}else if(i_AFNumber == 13)
		{
			//"cohtap127":"Increase Crit Multiplier [RW]"
			if(int.Parse(ArtifactForm.instance.GetAFData(i_AFNumber,3)) < 9000)
				return TextLocalization.Language.text("cohtap127") + Result1 + "%";
			else if((int)HeroForm.instance.m_ChangeBuffAFLeveUp > 0)
				return TextLocalization.Language.text("cohtap127") + Result1 + "([0077FF]+" + Result2 + "[-])%";	
			else if((int)EquipmentForm.instance.m_AFPoints[m_ItemNumber] > 0 || (int)EquipmentForm.instance.m_AllAFPoints > 0)
				return TextLocalization.Language.text("cohtap127") + Result1 + "(+" + Result2 + ")%";
			else
				return TextLocalization.Language.text("cohtap127") + Result1 + "%";
		}else if(i_AFNumber == 14)
		{
			//"cohtap140" : "Damage while attack time [RW]."
			if(int.Parse(ArtifactForm.instance.GetAFData(i_AFNumber,3)) < 9000)
				return TextLocalization.Language.text("cohtap140") + Result1 + "%";
			else if((int)HeroForm.instance.m_ChangeBuffAFLeveUp > 0)
				return TextLocalization.Language.text("cohtap140") + Result1 + "([0077FF]+" + Result2 + "[-])%";	
			else if((int)EquipmentForm.instance.m_AFPoints[m_ItemNumber] > 0 || (int)EquipmentForm.instance.m_AllAFPoints > 0)
				return TextLocalization.Language.text("cohtap140") + Result1 + "(+" + Result2 + ")%";
			else
				return TextLocalization.Language.text("cohtap140") + Result1 + "%";
		}else if(i_AFNumber == 15)
		{
			//"cohtap136": "Upgrade savings+[RW]% (applied up to Lv150)"
			if(int.Parse(ArtifactForm.instance.GetAFData(i_AFNumber,3)) < 9000)
				return TextLocalization.Language.text("cohtap136") + Result1 + "%";
			else if((int)HeroForm.instance.m_ChangeBuffAFLeveUp > 0)
				return TextLocalization.Language.text("cohtap136") + Result1 + "([0077FF]+" + Result2 + "[-])%";	
			else if((int)EquipmentForm.instance.m_AFPoints[m_ItemNumber] > 0 || (int)EquipmentForm.instance.m_AllAFPoints > 0)
				return TextLocalization.Language.text("cohtap136") + Result1 + "(+" + Result2 + ")%";
			else
				return TextLocalization.Language.text("cohtap136") + Result1 + "%";
		}else if(i_AFNumber == 16)
		{
			//"cohtap120":"Add 10 coins (applied up to Lv149)"
			if(int.Parse(ArtifactForm.instance.GetAFData(i_AFNumber,3)) < 9000)
				return TextLocalization.Language.text("cohtap120") + Result1 + "%";
			else if((int)HeroForm.instance.m_ChangeBuffAFLeveUp > 0)
				return TextLocalization.Language.text("cohtap120") + Result1 + "([0077FF]+" + Result2 + "[-])%";	
			else if((int)EquipmentForm.instance.m_AFPoints[m_ItemNumber] > 0 || (int)EquipmentForm.instance.m_AllAFPoints > 0)
				return TextLocalization.Language.text("cohtap120") + Result1 + "(+" + Result2 + ")%";
			else
				return TextLocalization.Language.text("cohtap120") + Result1 + "%";
		}else if(i_AFNumber == 17)
		{
			//"cohtap115":"Increase coins for thenormal monster [RW]"
			if(int.Parse(ArtifactForm.instance.GetAFData(i_AFNumber,3)) < 9000)
				return TextLocalization.Language.text("cohtap115") + Result1 + "%";
			else if((int)HeroForm.instance.m_ChangeBuffAFLeveUp > 0)
				return TextLocalization.Language.text("cohtap115") + Result1 + "([0077FF]+" + Result2 + "[-])%";	
			else if((int)EquipmentForm.instance.m_AFPoints[m_ItemNumber] > 0 || (int)EquipmentForm.instance.m_AllAFPoints > 0)
				return TextLocalization.Language.text("cohtap115") + Result1 + "(+" + Result2 + ")%";
			else
				return TextLocalization.Language.text("cohtap115") + Result1 + "%";
		}else if(i_AFNumber == 18)
		{
			//"cohtap126"
			if(int.Parse(ArtifactForm.instance.GetAFData(i_AFNumber,3)) < 9000)
				return TextLocalization.Language.text("cohtap126") + Result1 + "%";
			else if((int)HeroForm.instance.m_ChangeBuffAFLeveUp > 0)
				return TextLocalization.Language.text("cohtap126") + Result1 + "([0077FF]+" + Result2 + "[-])%";	
			else if((int)EquipmentForm.instance.m_AFPoints[m_ItemNumber] > 0 || (int)EquipmentForm.instance.m_AllAFPoints > 0)
				return TextLocalization.Language.text("cohtap126") + Result1 + "(+" + Result2 + ")%";
			else
				return TextLocalization.Language.text("cohtap126") + Result1 + "%";
		}else if(i_AFNumber == 19)
		{
			//"cohtap129" : "Increase coins of Boss Monsters [RW]"
			if(int.Parse(ArtifactForm.instance.GetAFData(i_AFNumber,3)) < 9000)
				return TextLocalization.Language.text("cohtap129") + Result1 + "%";
			else if((int)HeroForm.instance.m_ChangeBuffAFLeveUp > 0)
				return TextLocalization.Language.text("cohtap129") + Result1 + "([0077FF]+" + Result2 + "[-])%";	
			else if((int)EquipmentForm.instance.m_AFPoints[m_ItemNumber] > 0 || (int)EquipmentForm.instance.m_AllAFPoints > 0)
				return TextLocalization.Language.text("cohtap129") + Result1 + "(+" + Result2 + ")%";
			else
				return TextLocalization.Language.text("cohtap129") + Result1 + "%";
		}else if(i_AFNumber == 20)
		{
			//"cohtap118" : "Earned while Rewarded ads [RW]"
			if(int.Parse(ArtifactForm.instance.GetAFData(i_AFNumber,3)) < 9000)
				return TextLocalization.Language.text("cohtap118") + Result1 + "%";
			else if((int)HeroForm.instance.m_ChangeBuffAFLeveUp > 0)
				return TextLocalization.Language.text("cohtap118") + Result1 + "([0077FF]+" + Result2 + "[-])%";	
			else if((int)EquipmentForm.instance.m_AFPoints[m_ItemNumber] > 0 || (int)EquipmentForm.instance.m_AllAFPoints > 0)
				return TextLocalization.Language.text("cohtap118") + Result1 + "(+" + Result2 + ")%";
			else
				return TextLocalization.Language.text("cohtap118") + Result1 + "%";
		}else if(i_AFNumber == 21)
		{
			// Branch 21 follows the common pattern of appending the value after the text. Branch
			// 27 is the only one that inserts the value into the text's "[RW]" placeholder
			// instead.
			if(int.Parse(ArtifactForm.instance.GetAFData(i_AFNumber,3)) < 9000)
				return TextLocalization.Language.text("cohtap121") + Result1 + "%";
			else if((int)HeroForm.instance.m_ChangeBuffAFLeveUp > 0)
				return TextLocalization.Language.text("cohtap121") + Result1 + "([0077FF]+" + Result2 + "[-])%";	
			else if((int)EquipmentForm.instance.m_AFPoints[m_ItemNumber] > 0 || (int)EquipmentForm.instance.m_AllAFPoints > 0)
				return TextLocalization.Language.text("cohtap121") + Result1 + "(+" + Result2 + ")%";
			else
				return TextLocalization.Language.text("cohtap121") + Result1 + "%";
		}else if(i_AFNumber == 22)
		{
			//"cohtap145" : "[RW] chance of obtaining 10 times of coins.(normal monsters)"
			if(int.Parse(ArtifactForm.instance.GetAFData(i_AFNumber,3)) < 9000)
				return TextLocalization.Language.text("cohtap145") + Result1 + "%";
			else if((int)HeroForm.instance.m_ChangeBuffAFLeveUp > 0)
				return TextLocalization.Language.text("cohtap145") + Result1 + "([0077FF]+" + Result2 + "[-])%";	
			else if((int)EquipmentForm.instance.m_AFPoints[m_ItemNumber] > 0 || (int)EquipmentForm.instance.m_AllAFPoints > 0)
				return TextLocalization.Language.text("cohtap145") + Result1 + "(+" + Result2 + ")%";
			else
				return TextLocalization.Language.text("cohtap145") + Result1 + "%";
		}else if(i_AFNumber == 23)
		{
			//"cohtap132"
			if(int.Parse(ArtifactForm.instance.GetAFData(i_AFNumber,3)) < 9000)
				return TextLocalization.Language.text("cohtap132") + Result1 + "%";
			else if((int)HeroForm.instance.m_ChangeBuffAFLeveUp > 0)
				return TextLocalization.Language.text("cohtap132") + Result1 + "([0077FF]+" + Result2 + "[-])%";	
			else if((int)EquipmentForm.instance.m_AFPoints[m_ItemNumber] > 0 || (int)EquipmentForm.instance.m_AllAFPoints > 0)
				return TextLocalization.Language.text("cohtap132") + Result1 + "(+" + Result2 + ")%";
			else
				return TextLocalization.Language.text("cohtap132") + Result1 + "%";
		}else if(i_AFNumber == 24)
		{
			//"cohtap141" : "When summoning the guardian increase opportunity rare item (%) [RW]."
			if(int.Parse(ArtifactForm.instance.GetAFData(i_AFNumber,3)) < 9000)
				return TextLocalization.Language.text("cohtap141") + Result1 + "%";
			else if((int)HeroForm.instance.m_ChangeBuffAFLeveUp > 0)
				return TextLocalization.Language.text("cohtap141") + Result1 + "([0077FF]+" + Result2 + "[-])%";	
			else if((int)EquipmentForm.instance.m_AFPoints[m_ItemNumber] > 0 || (int)EquipmentForm.instance.m_AllAFPoints > 0)
				return TextLocalization.Language.text("cohtap141") + Result1 + "(+" + Result2 + ")%";
			else
				return TextLocalization.Language.text("cohtap141") + Result1 + "%";
		}else if(i_AFNumber == 25)
		{
			//"cohtap144" : "When accessing main level increase the opportunity to enter powerfull monster zone (%) [RW]."
			if(int.Parse(ArtifactForm.instance.GetAFData(i_AFNumber,3)) < 9000)
				return TextLocalization.Language.text("cohtap144") + Result1 + "%";
			else if((int)HeroForm.instance.m_ChangeBuffAFLeveUp > 0)
				return TextLocalization.Language.text("cohtap144") + Result1 + "([0077FF]+" + Result2 + "[-])%";	
			else if((int)EquipmentForm.instance.m_AFPoints[m_ItemNumber] > 0 || (int)EquipmentForm.instance.m_AllAFPoints > 0)
				return TextLocalization.Language.text("cohtap144") + Result1 + "(+" + Result2 + ")%";
			else
				return TextLocalization.Language.text("cohtap144") + Result1 + "%";
		}else if(i_AFNumber == 26)
		{
			//"cohtap143" : "Increase pet survival time in hell mode [RW]."
			if(int.Parse(ArtifactForm.instance.GetAFData(i_AFNumber,3)) < 9000)
				return TextLocalization.Language.text("cohtap143") + Result1 + "%";
			else if((int)HeroForm.instance.m_ChangeBuffAFLeveUp > 0)
				return TextLocalization.Language.text("cohtap143") + Result1 + "([0077FF]+" + Result2 + "[-])%";	
			else if((int)EquipmentForm.instance.m_AFPoints[m_ItemNumber] > 0 || (int)EquipmentForm.instance.m_AllAFPoints > 0)
				return TextLocalization.Language.text("cohtap143") + Result1 + "(+" + Result2 + ")%";
			else
				return TextLocalization.Language.text("cohtap143") + Result1 + "%";
		}else if(i_AFNumber == 27)
		{
			//"cohtap122":"Damage to interminable monster [RW]"
			if(int.Parse(ArtifactForm.instance.GetAFData(i_AFNumber,3)) < 9000)
				return TextLocalization.Language.text("cohtap122").Replace("[RW]", Result1 + "%");
			else if((int)HeroForm.instance.m_ChangeBuffAFLeveUp > 0)
				return TextLocalization.Language.text("cohtap122").Replace("[RW]", Result1 + "([0077FF]+" + Result2 + "[-])%");
			else if((int)EquipmentForm.instance.m_AFPoints[m_ItemNumber] > 0 || (int)EquipmentForm.instance.m_AllAFPoints > 0)
				return TextLocalization.Language.text("cohtap122").Replace("[RW]", Result1 + "(+" + Result2 + ")%");
			else
				return TextLocalization.Language.text("cohtap122").Replace("[RW]", Result1 + "%");
		}else if(i_AFNumber == 28)
		{
			//"cohtap139" : "Hell's mode Boss monsters+[RW]%"
			if(int.Parse(ArtifactForm.instance.GetAFData(i_AFNumber,3)) < 9000)
				return TextLocalization.Language.text("cohtap139") + Result1 + "%";
			else if((int)HeroForm.instance.m_ChangeBuffAFLeveUp > 0)
				return TextLocalization.Language.text("cohtap139") + Result1 + "([0077FF]+" + Result2 + "[-])%";	
			else if((int)EquipmentForm.instance.m_AFPoints[m_ItemNumber] > 0 || (int)EquipmentForm.instance.m_AllAFPoints > 0)
				return TextLocalization.Language.text("cohtap139") + Result1 + "(+" + Result2 + ")%";
			else
				return TextLocalization.Language.text("cohtap139") + Result1 + "%";
		}else if(i_AFNumber == 29){
			//"cohtap119" : "Increase pet team damage [RW]."
			if(int.Parse(ArtifactForm.instance.GetAFData(i_AFNumber,3)) < 9000)
				return TextLocalization.Language.text("cohtap119") + Result1 + "%";
			else if((int)HeroForm.instance.m_ChangeBuffAFLeveUp > 0)
				return TextLocalization.Language.text("cohtap119") + Result1 + "([0077FF]+" + Result2 + "[-])%";	
			else if((int)EquipmentForm.instance.m_AFPoints[m_ItemNumber] > 0 || (int)EquipmentForm.instance.m_AllAFPoints > 0)
				return TextLocalization.Language.text("cohtap119") + Result1 + "(+" + Result2 + ")%";
			else
				return TextLocalization.Language.text("cohtap119") + Result1 + "%";
		}
		
		// Numbers outside 0 to 29 return null, and the callers assign that straight to
		// m_AFResult1.text.
		return null;
	}
	/// <summary>
	/// Unlike SetResult1, this adds every bonus level, buff included, to the level before
	/// multiplying, whatever the cap: base (col 4) + (level + m_AFPoints + m_AllAFPoints + buff -
	/// 1) * step (col 6). Example: base 1.5, step 0.5, level 3 and bonuses totalling 2 give 1.5 + 4
	/// * 0.5 = 3.5. The result goes into the single ArtifactForm field chosen by artifact number;
	/// for numbers outside 0 to 29, no field is set but the DPS loop still runs.
	/// </summary>
	public void SetAbility(int i_AFNumber){
		//Result1
		float Result1 = float.Parse(ArtifactForm.instance.GetAFData(i_AFNumber,4)) + (float.Parse(ArtifactForm.instance.GetAFHave(m_ItemNumber,2)) + (float)EquipmentForm.instance.m_AFPoints[m_ItemNumber] + (float)EquipmentForm.instance.m_AllAFPoints + (float)HeroForm.instance.m_ChangeBuffAFLeveUp - 1) * float.Parse(ArtifactForm.instance.GetAFData(i_AFNumber,6));
		//Skill CD Skill Downs
		if (i_AFNumber == 0)
			ArtifactForm.instance.m_Skill1_CD = Result1;
		else if (i_AFNumber == 1)
			ArtifactForm.instance.m_Skill2_CD = Result1;
		else if (i_AFNumber == 2)
			ArtifactForm.instance.m_Skill2_HT = Result1;
		else if (i_AFNumber == 3)
			ArtifactForm.instance.m_Skill3_CD = Result1;
		else if (i_AFNumber == 4)
			ArtifactForm.instance.m_Skill3_HT = Result1;
		else if (i_AFNumber == 5)
			ArtifactForm.instance.m_Skill4_CD = Result1;
		else if (i_AFNumber == 6)
			ArtifactForm.instance.m_Skill4_HT = Result1;
		else if (i_AFNumber == 7)
			ArtifactForm.instance.m_Skill5_CD = Result1;
		else if (i_AFNumber == 8)
			ArtifactForm.instance.m_Skill5_HT = Result1;
		else if (i_AFNumber == 9)
			ArtifactForm.instance.m_Skill6_CD = Result1;
		else if (i_AFNumber == 10)
			ArtifactForm.instance.m_Skill6_HT = Result1;
		else if (i_AFNumber == 11)
			ArtifactForm.instance.m_Crit = Result1;
		else if (i_AFNumber == 12)
			ArtifactForm.instance.m_TouchDamage = Result1;
		else if (i_AFNumber == 13)
			ArtifactForm.instance.m_CritDamage = Result1;
		else if (i_AFNumber == 14)
			ArtifactForm.instance.m_AFAddDPS_On = Result1;
		else if (i_AFNumber == 15)
			ArtifactForm.instance.m_Upgrade_SD = Result1;
		else if (i_AFNumber == 16)
			ArtifactForm.instance.m_AFAddCoin_Off = Result1;
		else if (i_AFNumber == 17)
			ArtifactForm.instance.m_AFAddCoin_Ordinary = Result1;
		else if (i_AFNumber == 18)
			ArtifactForm.instance.m_AFAddCoin_On = Result1;
		else if (i_AFNumber == 19)
			ArtifactForm.instance.m_AFAddCoin_Boss = Result1;
		else if (i_AFNumber == 20)
			ArtifactForm.instance.m_AFAddCoin_Money = Result1;
		else if (i_AFNumber == 21)
			ArtifactForm.instance.m_MoneyShow = Result1;
		else if (i_AFNumber == 22)
			ArtifactForm.instance.m_AF10Coin_Ordinary = Result1;
		else if (i_AFNumber == 23)
			ArtifactForm.instance.m_PetDeathPossibility = Result1;
		else if (i_AFNumber == 24)
			ArtifactForm.instance.m_Holy_AD = Result1;
		else if (i_AFNumber == 25)
			ArtifactForm.instance.m_Level_SD = Result1;
		else if (i_AFNumber == 26)
			ArtifactForm.instance.m_PetDeathTime = Result1;
		else if (i_AFNumber == 27)
			ArtifactForm.instance.m_BossHP_SD = Result1;
		else if (i_AFNumber == 28)
			ArtifactForm.instance.m_BossTime_AD = Result1;
		else if (i_AFNumber == 29)
			ArtifactForm.instance.m_AFAddDPS_Off = Result1;
		//Reset
		ArtifactForm.instance.m_AFDPS = 0;
		//Cal Total DPS
		for (int i = 0; i < ArtifactForm.instance.GetAFHaveCount(); i++){
			// For each owned slot i, the artifact number is read from owned column 0, and
			// ActualValue is that artifact's second-effect value with bonus levels included. The
			// hero buff is included only when that artifact's cap is 9000 or more.
			int ActualValue = 0;
			if(int.Parse(ArtifactForm.instance.GetAFData(int.Parse(ArtifactForm.instance.GetAFHave(i,0)),3)) < 9000)
				ActualValue = int.Parse(ArtifactForm.instance.GetAFData(int.Parse(ArtifactForm.instance.GetAFHave(i,0)),5)) + (int.Parse(ArtifactForm.instance.GetAFHave(i,2)) + (int)EquipmentForm.instance.m_AFPoints[i] + (int)EquipmentForm.instance.m_AllAFPoints -1)*int.Parse(ArtifactForm.instance.GetAFData(int.Parse(ArtifactForm.instance.GetAFHave(i,0)),7));
			else
				ActualValue = int.Parse(ArtifactForm.instance.GetAFData(int.Parse(ArtifactForm.instance.GetAFHave(i,0)),5)) + (int.Parse(ArtifactForm.instance.GetAFHave(i,2)) + (int)EquipmentForm.instance.m_AFPoints[i] + (int)EquipmentForm.instance.m_AllAFPoints + (int)HeroForm.instance.m_ChangeBuffAFLeveUp -1)*int.Parse(ArtifactForm.instance.GetAFData(int.Parse(ArtifactForm.instance.GetAFHave(i,0)),7));
			
			// The value is scaled by the two DPS percentages that artifacts 14 and 29 write
			// through SetAbility, then truncated to int. Example: ActualValue 18 with percentages
			// 10 and 5 gives (int)(18 * 1.15) = (int)20.7 = 20.
			ArtifactForm.instance.m_DPS[i] = (int)(ActualValue *  (1 +((ArtifactForm.instance.m_AFAddDPS_Off + ArtifactForm.instance.m_AFAddDPS_On)/100)));
			// m_AFDPS was reset to 0 before the loop, so it ends as the sum of all slots' entries.
			// The scaling uses the percentages stored at that moment, including the one just set
			// when this artifact is 14 or 29.
			ArtifactForm.instance.m_AFDPS += ArtifactForm.instance.m_DPS[i];
		}
		
	}
}
