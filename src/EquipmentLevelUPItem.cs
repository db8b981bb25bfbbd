/*
 * Drives one row of a level-up list for an artifact, a hero skill or an EM entry, with a plus and
 * a minus button that change a pending point count for that row. SetItem fills the row from
 * ArtifactForm, HeroSkillForm or EquipmentForm according to the type and index it is given. It
 * stores both values so the button handlers can find the same entry later. Each press handler
 * edits EquipmentForm.instance.m_NewValue at the row's index, an array shared by every row, and
 * rewrites the level label as the stored bonus plus the pending points. SetItem must run before
 * any press, since the handlers read m_Type and m_Idx.
 */
using UnityEngine;

public class EquipmentLevelUPItem : MonoBehaviour {

    //MainFrame
    public UISprite m_From;
    /// <summary>
    /// Frame sprite, shown only for types 0 and 2. SetAFIcon gives it a fixed sprite for artifacts,
    /// and SetEMForm picks it from field 3 of the entry for EM rows.
    /// </summary>
    public UISprite m_AFIcon;
    public UISprite m_EMIcon;
    public UISprite m_SkillIcon;
    public UILabel m_ItemNameTxt;
    public UILabel m_LvTxt;
    /// <summary>
    /// Both buttons need a UISprite component, because the press handlers tint it gray while held
    /// and white on release.
    /// </summary>
    public GameObject m_AddBtn;
    public GameObject m_SubBtn;

    //Param
    public int   m_Type;
    /// <summary>
    /// Index of the entry within its type's tables, and also into the shared m_NewValue array.
    /// m_Type is 0 for an artifact, 1 for a hero skill, and any other value takes the EM branches,
    /// as SetItem and the handlers branch.
    /// </summary>
    public int   m_Idx;

	// Use this for initialization
	void Start () {
        // UIEventListener calls onPress with true when the button goes down and false when it is
        // released; both handlers act only on the release.
        UIEventListener.Get(m_AddBtn).onPress = OnAddLv;
        UIEventListener.Get(m_SubBtn).onPress = OnSubLv;
	}

    public void SetItem( int i_Type , int i_idx ) {
        m_Type = i_Type;
        m_Idx = i_idx;
        // For types 0, 1 and 2, exactly one of the three icons is enabled. The frame shows for
        // artifacts and EM entries but not for skills. Any other type shows no icon or frame, yet
        // still fills its texts through the EM branch below.
        m_From.enabled = i_Type == 0 || i_Type == 2;
        m_AFIcon.enabled = i_Type == 0;
        m_SkillIcon.enabled = i_Type == 1;
        m_EMIcon.enabled = i_Type == 2;
        if (i_Type == 0) {
            m_ItemNameTxt.text      = TextLocalization.Language.text(ArtifactForm.instance.GetAFHave(i_idx, 1));
            m_ItemNameTxt.effectColor = new Color(0.92f, 0.56f, 1f);
            // The bracket holds the per-artifact points plus the points shared by all artifacts,
            // so m_AFPoints 2 and m_AllAFPoints 1 give "(+3)". Pending points from m_NewValue are
            // left out here and appear only after a button press.
            m_LvTxt.text            = "Lv." + ArtifactForm.instance.GetAFHave(i_idx, 2) +
                                      "(+" + ( (int)EquipmentForm.instance.m_AFPoints[i_idx] + (int)EquipmentForm.instance.m_AllAFPoints ) + ")";
            // Field 0 of the artifact entry is parsed as an int to pick the icon, so a non-numeric
            // value makes int.Parse throw before the row is activated.
            SetAFIcon(int.Parse(ArtifactForm.instance.GetAFHave(i_idx, 0)));
        } else if (i_Type == 1) {
            m_ItemNameTxt.text      = HeroSkillForm.GetSkillName(PxTapGameControl.instance.m_Character, i_idx);
            m_ItemNameTxt.effectColor = new Color(1f, 0.56f, 0.69f);
            m_LvTxt.text            = "Lv." + HeroSkillForm.GetSkillLv(i_idx) + 
                                      "(+" + ((int)EquipmentForm.instance.m_SkillPoints[i_idx] + (int)EquipmentForm.instance.m_AllSkillPoints) + ")";
            m_SkillIcon.spriteName  = HeroSkillForm.GetSkillIconName(PxTapGameControl.instance.m_Character, i_idx);
        } else {
            m_ItemNameTxt.effectColor = new Color(0.56f, 0.84f, 1f);
            // The flat EM index is split into six groups, each read through GetEMHave with the
            // group number and an index local to that group. The ranges are 0-25 for group 0
            // unchanged, 26-33 for group 1, 34-42 for group 2, 43-49 for group 3, 50-53 for group
            // 4 and 54-62 for group 5. For example, index 30 reads group 1, entry 4. An index
            // above 62 matches no branch and leaves the name, icon, frame and level texts as they
            // were.
            if (i_idx <= 25) {
                m_ItemNameTxt.text = TextLocalization.Language.text(EquipmentForm.GetEMHave(0, i_idx, 1));
                m_EMIcon.spriteName = EquipmentForm.GetEMHave(0, i_idx, 0);
                m_From.spriteName = SetEMForm(int.Parse(EquipmentForm.GetEMHave(0, i_idx, 3)));
                // Unlike artifacts and skills, the EM bonus is only m_EMPoints at the flat index,
                // with no shared term added.
                m_LvTxt.text = "Lv." + EquipmentForm.GetEMHave(0, i_idx, 4) + "(+" + EquipmentForm.instance.m_EMPoints[i_idx] + ")";
            } else if (i_idx > 25 && i_idx <= 33) {
                m_ItemNameTxt.text = TextLocalization.Language.text(EquipmentForm.GetEMHave(1, i_idx - 26, 1));
                m_EMIcon.spriteName = EquipmentForm.GetEMHave(1, i_idx - 26, 0);
                m_From.spriteName = SetEMForm(int.Parse(EquipmentForm.GetEMHave(1, i_idx - 26, 3)));
                m_LvTxt.text = "Lv." + EquipmentForm.GetEMHave(1, i_idx - 26, 4) + "(+" + EquipmentForm.instance.m_EMPoints[i_idx] + ")";
            } else if (i_idx > 33 && i_idx <= 42) {
                m_ItemNameTxt.text = TextLocalization.Language.text(EquipmentForm.GetEMHave(2, i_idx - 34, 1));
                m_EMIcon.spriteName = EquipmentForm.GetEMHave(2, i_idx - 34, 0);
                m_From.spriteName = SetEMForm(int.Parse(EquipmentForm.GetEMHave(2, i_idx - 34, 3)));
                m_LvTxt.text = "Lv." + EquipmentForm.GetEMHave(2, i_idx - 34, 4) + "(+" + EquipmentForm.instance.m_EMPoints[i_idx] + ")";
            } else if (i_idx > 42 && i_idx <= 49) {
                m_ItemNameTxt.text = TextLocalization.Language.text(EquipmentForm.GetEMHave(3, i_idx - 43, 1));
                m_EMIcon.spriteName = EquipmentForm.GetEMHave(3, i_idx - 43, 0);
                m_From.spriteName = SetEMForm(int.Parse(EquipmentForm.GetEMHave(3, i_idx - 43, 3)));
                m_LvTxt.text = "Lv." + EquipmentForm.GetEMHave(3, i_idx - 43, 4) + "(+" + EquipmentForm.instance.m_EMPoints[i_idx] + ")";
            } else if (i_idx > 49 && i_idx <= 53) {
                m_ItemNameTxt.text = TextLocalization.Language.text(EquipmentForm.GetEMHave(4, i_idx - 50, 1));
                m_EMIcon.spriteName = EquipmentForm.GetEMHave(4, i_idx - 50, 0);
                m_From.spriteName = SetEMForm(int.Parse(EquipmentForm.GetEMHave(4, i_idx - 50, 3)));
                m_LvTxt.text = "Lv." + EquipmentForm.GetEMHave(4, i_idx - 50, 4) + "(+" + EquipmentForm.instance.m_EMPoints[i_idx] + ")";
            } else if (i_idx > 53 && i_idx <= 62) {
                m_ItemNameTxt.text = TextLocalization.Language.text(EquipmentForm.GetEMHave(5, i_idx - 54, 1));
                m_EMIcon.spriteName = EquipmentForm.GetEMHave(5, i_idx - 54, 0);
                m_From.spriteName = SetEMForm(int.Parse(EquipmentForm.GetEMHave(5, i_idx - 54, 3)));
                m_LvTxt.text = "Lv." + EquipmentForm.GetEMHave(5, i_idx - 54, 4) + "(+" + EquipmentForm.instance.m_EMPoints[i_idx] + ")";
            }
        }
        // Activation comes last, after the labels and sprites of the chosen branch have been set.
        gameObject.SetActive(true);
    }

    private void OnSubLv(GameObject go, bool state ) {
        // The sprite turns gray as soon as the press starts. On release it is set back to white
        // before any check, so a refused press still restores the tint.
        go.GetComponent<UISprite>().color = Color.gray;
        if (state == true)
            return;
        go.GetComponent<UISprite>().color = Color.white;
        //Sound
        DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Click");

        if (m_Type == 0 ) {
            // Subtraction is refused with the notice whenever the remaining artifact pool is zero
            // or less, before the pending value is looked at.
            if (EquipmentForm.GetRemainAFPoints() <= 0) {
                TextEffect.Notice(TextLocalization.Language.text("EMtxt030"));
                return;
            }
            //不低於等級1
            if ((int)EquipmentForm.instance.m_NewValue[m_Idx] <= 0)
                return;
            // Pending points are stored as GameSecurity.safeInt, so each change casts out to int,
            // adjusts the value and casts back. The check above keeps the pending value at zero or
            // more.
            EquipmentForm.instance.m_NewValue[m_Idx] = (GameSecurity.safeInt)((int)EquipmentForm.instance.m_NewValue[m_Idx] - 1);
            // The label now adds the pending points to the stored bonus, so 2 + 1 with 3 pending
            // shows "(+6)".
            m_LvTxt.text = "Lv." + ArtifactForm.instance.GetAFHave(m_Idx, 2) +
                                      "(+" + ((int)EquipmentForm.instance.m_AFPoints[m_Idx] + (int)EquipmentForm.instance.m_AllAFPoints + (int)EquipmentForm.instance.m_NewValue[m_Idx]) + ")";

        } else if (m_Type == 1 ) {
            if (EquipmentForm.GetRemainSkillPoints() <= 0) {
                TextEffect.Notice(TextLocalization.Language.text("EMtxt030"));
                return;
            }
            //不低於等級1
            if ((int)EquipmentForm.instance.m_NewValue[m_Idx] <= 0)
                return;
            EquipmentForm.instance.m_NewValue[m_Idx] = (GameSecurity.safeInt)((int)EquipmentForm.instance.m_NewValue[m_Idx] - 1);
            // Same formula as the skill label in SetItem, with the pending value from m_NewValue
            // added.
            m_LvTxt.text = "Lv." + HeroSkillForm.GetSkillLv(m_Idx) +
                                      "(+" + ((int)EquipmentForm.instance.m_SkillPoints[m_Idx] + (int)EquipmentForm.instance.m_AllSkillPoints + (int)EquipmentForm.instance.m_NewValue[m_Idx]) + ")";
        } else {
            if (EquipmentForm.GetRemainEMPoints() <= 0) {
                TextEffect.Notice(TextLocalization.Language.text("EMtxt030"));
                return;
            }
            //不低於等級1
            if ((int)EquipmentForm.instance.m_NewValue[m_Idx] <= 0)
                return;
            EquipmentForm.instance.m_NewValue[m_Idx] = (GameSecurity.safeInt)((int)EquipmentForm.instance.m_NewValue[m_Idx] - 1);
            // Group bounds and offsets match SetItem, so the label reads the same entry's level;
            // only the bracket changes, adding the pending value to m_EMPoints.
            if (m_Idx <= 25) {
                m_LvTxt.text = "Lv." + EquipmentForm.GetEMHave(0, m_Idx, 4) +
                                      "(+" + ((int)EquipmentForm.instance.m_EMPoints[m_Idx] + (int)EquipmentForm.instance.m_NewValue[m_Idx]) + ")";
            }else if (m_Idx > 25 && m_Idx <= 33) {
                m_LvTxt.text = "Lv." + EquipmentForm.GetEMHave(1, m_Idx - 26, 4) +
                                      "(+" + ((int)EquipmentForm.instance.m_EMPoints[m_Idx] + (int)EquipmentForm.instance.m_NewValue[m_Idx]) + ")";
            } else if (m_Idx > 33 && m_Idx <= 42) {
                m_LvTxt.text = "Lv." + EquipmentForm.GetEMHave(2, m_Idx - 34, 4) +
                                      "(+" + ((int)EquipmentForm.instance.m_EMPoints[m_Idx] + (int)EquipmentForm.instance.m_NewValue[m_Idx]) + ")";
            } else if (m_Idx > 42 && m_Idx <= 49) {
                m_LvTxt.text = "Lv." + EquipmentForm.GetEMHave(3, m_Idx - 43, 4) +
                                      "(+" + ((int)EquipmentForm.instance.m_EMPoints[m_Idx] + (int)EquipmentForm.instance.m_NewValue[m_Idx]) + ")";
            } else if(m_Idx > 49 && m_Idx <= 53) {
                m_LvTxt.text = "Lv." + EquipmentForm.GetEMHave(4, m_Idx - 50, 4) +
                                      "(+" + ((int)EquipmentForm.instance.m_EMPoints[m_Idx] + (int)EquipmentForm.instance.m_NewValue[m_Idx]) + ")";
            } else if (m_Idx > 53 && m_Idx <= 62) {
                m_LvTxt.text = "Lv." + EquipmentForm.GetEMHave(5, m_Idx - 54, 4) +
                                      "(+" + ((int)EquipmentForm.instance.m_EMPoints[m_Idx] + (int)EquipmentForm.instance.m_NewValue[m_Idx]) + ")";
            }
        }
    }

    /// <summary>
    /// Adds one pending point to this row only when points are left after what every row has
    /// already claimed.
    /// </summary>
    private void OnAddLv(GameObject go, bool state) {
        go.GetComponent<UISprite>().color = Color.gray;
        if (state == true)
            return;
        go.GetComponent<UISprite>().color = Color.white;
        //Sound
        DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Click");

        if (m_Type == 0) {
            if (EquipmentForm.GetRemainAFPoints() <= 0 ) {
                TextEffect.Notice(TextLocalization.Language.text("EMtxt030"));
                return;
            }
            //重撿檢查是否超過剩餘點數
            int remainingPoints = EquipmentForm.GetRemainAFPoints();
            // The remaining artifact pool is reduced by the sum of every m_NewValue entry,
            // including those of other rows. With a pool of 5 and pending values 2 and 2, 1 is
            // left and the add goes through; with 2 and 3, 0 is left and the notice is shown.
            // Since each add needs a positive result, the pending total stays at or below the
            // pool.
            for (int i = 0; i < EquipmentForm.instance.m_NewValue.Length; i++) {
                remainingPoints -= (int)EquipmentForm.instance.m_NewValue[i];
            }
            if (remainingPoints <= 0) {
                TextEffect.Notice(TextLocalization.Language.text("EMtxt030"));
                return;
            }

            EquipmentForm.instance.m_NewValue[m_Idx] = (GameSecurity.safeInt)((int)EquipmentForm.instance.m_NewValue[m_Idx] + 1);
            m_LvTxt.text = "Lv." + ArtifactForm.instance.GetAFHave(m_Idx, 2) +
                                      "(+" + ((int)EquipmentForm.instance.m_AFPoints[m_Idx] + (int)EquipmentForm.instance.m_AllAFPoints + (int)EquipmentForm.instance.m_NewValue[m_Idx]) + ")";
        } else if (m_Type == 1) {
            if (EquipmentForm.GetRemainSkillPoints() <= 0 ) {
                TextEffect.Notice(TextLocalization.Language.text("EMtxt030"));
                return;
            }
            //重撿檢查是否超過剩餘點數
            int remainingPoints = EquipmentForm.GetRemainSkillPoints();
            // Skills are checked against their own pool, but the whole shared m_NewValue array is
            // still subtracted from it.
            for (int i = 0; i < EquipmentForm.instance.m_NewValue.Length; i++) {
                remainingPoints -= (int)EquipmentForm.instance.m_NewValue[i];
            }
            if (remainingPoints <= 0) {
                TextEffect.Notice(TextLocalization.Language.text("EMtxt030"));
                return;
            }

            EquipmentForm.instance.m_NewValue[m_Idx] = (GameSecurity.safeInt)((int)EquipmentForm.instance.m_NewValue[m_Idx] + 1);
            m_LvTxt.text = "Lv." + HeroSkillForm.GetSkillLv(m_Idx) +
                                      "(+" + ((int)EquipmentForm.instance.m_SkillPoints[m_Idx] + (int)EquipmentForm.instance.m_AllSkillPoints + (int)EquipmentForm.instance.m_NewValue[m_Idx]) + ")";
        } else {
            if (EquipmentForm.GetRemainEMPoints() <= 0) {
                TextEffect.Notice(TextLocalization.Language.text("EMtxt030"));
                return;
            }
            //重撿檢查是否超過剩餘點數
            int remainingPoints = EquipmentForm.GetRemainEMPoints();
            // The EM pool is checked the same way, against the sum of every pending entry in the
            // shared array.
            for (int i = 0; i < EquipmentForm.instance.m_NewValue.Length; i++) {
                remainingPoints -= (int)EquipmentForm.instance.m_NewValue[i];
            }
            if(remainingPoints <= 0) {
                TextEffect.Notice(TextLocalization.Language.text("EMtxt030"));
                return;
            }

            EquipmentForm.instance.m_NewValue[m_Idx] = (GameSecurity.safeInt)((int)EquipmentForm.instance.m_NewValue[m_Idx] + 1);
            // Same group split as SetItem, used to fetch the level for the label.
            if (m_Idx <= 25) {
                m_LvTxt.text = "Lv." + EquipmentForm.GetEMHave(0, m_Idx, 4) +
                                      "(+" + ((int)EquipmentForm.instance.m_EMPoints[m_Idx] + (int)EquipmentForm.instance.m_NewValue[m_Idx]) + ")";
            } else if (m_Idx > 25 && m_Idx <= 33) {
                m_LvTxt.text = "Lv." + EquipmentForm.GetEMHave(1, m_Idx - 26, 4) +
                                      "(+" + ((int)EquipmentForm.instance.m_EMPoints[m_Idx] + (int)EquipmentForm.instance.m_NewValue[m_Idx]) + ")";
            } else if (m_Idx > 33 && m_Idx <= 42) {
                m_LvTxt.text = "Lv." + EquipmentForm.GetEMHave(2, m_Idx - 34, 4) +
                                      "(+" + ((int)EquipmentForm.instance.m_EMPoints[m_Idx] + (int)EquipmentForm.instance.m_NewValue[m_Idx]) + ")";
            } else if (m_Idx > 42 && m_Idx <= 49) {
                m_LvTxt.text = "Lv." + EquipmentForm.GetEMHave(3, m_Idx - 43, 4) +
                                      "(+" + ((int)EquipmentForm.instance.m_EMPoints[m_Idx] + (int)EquipmentForm.instance.m_NewValue[m_Idx]) + ")";
            }else if (m_Idx > 49 && m_Idx <= 53) {
                m_LvTxt.text = "Lv." + EquipmentForm.GetEMHave(4, m_Idx - 50, 4) +
                                      "(+" + ((int)EquipmentForm.instance.m_EMPoints[m_Idx] + (int)EquipmentForm.instance.m_NewValue[m_Idx]) + ")";
            }else if (m_Idx > 53 && m_Idx <= 62) {
                m_LvTxt.text = "Lv." + EquipmentForm.GetEMHave(5, m_Idx - 54, 4) +
                                      "(+" + ((int)EquipmentForm.instance.m_EMPoints[m_Idx] + (int)EquipmentForm.instance.m_NewValue[m_Idx]) + ")";
            }
        }
    }

    /// <summary>
    /// Calling Destroy with an argument resolves to the inherited UnityEngine.Object.Destroy, not
    /// to this method. It therefore removes the row's GameObject instead of recursing, and Unity
    /// delays the removal until after the current Update loop.
    /// </summary>
    public void Destroy() {
        Destroy(gameObject);
    }

    /// <summary>
    /// Maps field 3 of an EM entry to a frame sprite name. 0 and 1 give "Level1", 2 gives "Level2",
    /// and every other value, negatives included, gives "Level3".
    /// </summary>
    public string SetEMForm( int i_EMlevel ) {
        if (i_EMlevel == 0 || i_EMlevel == 1 )
            return "Level1";
        if ( i_EMlevel == 2 )
            return "Level2";
        else
            return "Level3";
    }

    /// <summary>
    /// Used only for artifacts. The frame always gets the same sprite, and the icon is chosen by
    /// the artifact number parsed from field 0.
    /// </summary>
    private void SetAFIcon( int i_AFNumber ) {
        m_From.spriteName = "ca1d";
        // The chain covers numbers 0 to 29; any other number matches no branch, and m_AFIcon keeps
        // the sprite it already had.
        if (i_AFNumber == 0)
		{
			m_AFIcon.spriteName = "IT3027";
		}
		else if (i_AFNumber == 1)
		{
			m_AFIcon.spriteName = "IT3028";
		}
		else if (i_AFNumber == 2)
		{
			m_AFIcon.spriteName = "IT3057";
		}
		else if (i_AFNumber == 3)
		{
			m_AFIcon.spriteName = "IT3029";
		}
		else if (i_AFNumber == 4)
		{
			m_AFIcon.spriteName = "IT3058";
		}
		else if (i_AFNumber == 5)
		{
			m_AFIcon.spriteName = "IT3026";
		}
		else if (i_AFNumber == 6)
		{
			m_AFIcon.spriteName = "IT3069";
		}
		else if (i_AFNumber == 7)
		{
			m_AFIcon.spriteName = "IT3031";
		}
		else if (i_AFNumber == 8)
		{
			m_AFIcon.spriteName = "IT3056";
        }
		else if (i_AFNumber == 9)
		{
			m_AFIcon.spriteName = "IT3030";
		}
		else if (i_AFNumber == 10)
		{
			m_AFIcon.spriteName = "IT3060";
		}
		else if (i_AFNumber == 11)
		{
			m_AFIcon.spriteName = "IT1004";
		}
		else if (i_AFNumber == 12)
		{
			m_AFIcon.spriteName = "IT3020";
		}
		else if (i_AFNumber == 13)
		{
			m_AFIcon.spriteName = "IT3070";
		}
		else if (i_AFNumber == 14)
		{
			m_AFIcon.spriteName = "IT3066";
		}
		else if (i_AFNumber == 15)
		{
			m_AFIcon.spriteName = "IT2015";
		}
		else if (i_AFNumber == 16)
		{
			m_AFIcon.spriteName = "IT2016";
		}
		else if (i_AFNumber == 17)
		{
			m_AFIcon.spriteName = "IT3038";
		}
		else if (i_AFNumber == 18)
		{
			m_AFIcon.spriteName = "IT0001";
		}
		else if (i_AFNumber == 19)
		{
			m_AFIcon.spriteName = "IT3049";
		}
		else if (i_AFNumber == 20)
		{
			m_AFIcon.spriteName = "IT2014";
		}
		else if (i_AFNumber == 21)
		{
			m_AFIcon.spriteName = "IT0002";
		}
		else if (i_AFNumber == 22)
		{
			m_AFIcon.spriteName = "IT3032";
		}
		else if (i_AFNumber == 23)
		{
			m_AFIcon.spriteName = "IT2011";
		}
		else if (i_AFNumber == 24)
		{
			m_AFIcon.spriteName = "IT3012";
		}
		else if (i_AFNumber == 25)
		{
			m_AFIcon.spriteName = "IT3071";
		}
		else if (i_AFNumber == 26)
		{
			m_AFIcon.spriteName = "IT0003";
		}
		else if (i_AFNumber == 27)
		{
			m_AFIcon.spriteName = "IT3001";
		}
		else if (i_AFNumber == 28)
		{
			m_AFIcon.spriteName = "IT4062";
		}
		else if (i_AFNumber == 29)
		{
			m_AFIcon.spriteName = "IT3064";
		}
	}
}
