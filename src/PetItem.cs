/*
 * Drives one row of the pet list. SetItem works out three things: the pet's current DPS, the DPS
 * after the next purchase, and the price of the action its button stands for. It writes the DPS
 * and the state back into PetForm's per-pet arrays, then greys or enables the button by what
 * PXSave holds. The button state, m_SpendCoin and m_Gem stay on the component for OnClickBtn and
 * its server callbacks to read, so the amount charged is the one last shown. Apart from the evolve
 * and daily-level writes, which a refused request rolls back, PetForm and PXSave change only in a
 * query's success callback. PetSkill rebuilds this pet's buff slots from its learned skill count,
 * and SetItem runs it before the DPS formulas read them.
 */
using UnityEngine;
using System;
using DarkTonic.MasterAudio;

/// <summary>
/// One component per pet index. The game data lives in the PetForm, PXSave, PxTapGameControl and
/// ArtifactForm singletons; the private fields only keep the results of the last SetItem call for
/// the click handlers.
/// </summary>
public class PetItem : MonoBehaviour
{

    /// <summary>
    /// Index of this pet in every PetForm per-pet array, in PxTapGameControl.instance.m_Pet and in
    /// the PetSkill switch, where cases 0 through 32 have skill tables.
    /// </summary>
    public int m_Number;

    public UILabel m_PetName;
    public UISprite m_Head;
    public UILabel m_LvText;
    public UILabel m_DpsText;
    public UISprite m_SpendSprite;
    public UILabel m_SpendCoinText;
    public GameObject m_Btn;
    public UILabel m_BtnTitle;
    public UILabel m_BtnText;
    public UIGrid m_Grid;

    public GameObject m_Info;
    public PetInfo m_PetInfoUI;

    /// <summary>
    /// One icon per learned skill. SetItem turns on the first
    /// PetForm.instance.m_SkillCount[m_Number] entries, so the array must be at least as long as
    /// the largest skill count or the loop throws IndexOutOfRangeException.
    /// </summary>
    public UISprite[] m_SkillSprite;

    /// <summary>
    /// Action of the button, as the click handler treats it: 0 buys the pet, 1 levels it up (or
    /// evolves it at level 1000 and above), 2 learns the next skill, 3 revives it for gems.
    /// </summary>
    private int m_BtnState;
    /// <summary>
    /// 0 selects the base formulas; any other value selects the evolved ones, which shift the level
    /// by 1000 and use different factors.
    /// </summary>
    private int m_Evolution;
    /// <summary>
    /// Level passed to the last SetItem call. OnClickBtn reads it only to decide whether a state-1
    /// click evolves the pet.
    /// </summary>
    private int m_Lv;
    private double m_Dps;
    private double m_DpsUp;
    /// <summary>
    /// Coin price set by SetItem for states 0, 1 and 2. The buy and learn callbacks charge exactly
    /// this value; the level-up callback charges its own recomputed total instead.
    /// </summary>
    private double m_SpendCoin;
    /// <summary>
    /// Gem price of reviving, set only in state 3 and charged by OnRevivalPet.
    /// </summary>
    private int m_Gem;

    void Start()
    {
        // Handlers are registered once here; SetItem only changes what the button shows and
        // whether its collider takes clicks.
        UIEventListener.Get(m_Btn).onClick = OnClickBtn;
        UIEventListener.Get(m_Info).onClick = OnPetInfo;
    }
    /// <summary>
    /// i_lv is the pet's level and i_evolution its evolved flag. i_BtnState is the requested state,
    /// where 1 and 2 are treated alike and re-derived from the skill thresholds. Every call
    /// rebuilds this pet's buffs, DPS and price from the current PetForm and PXSave values.
    /// </summary>
    public void SetItem(int i_lv, int i_BtnState, int i_evolution)
    {
        // Shows the row once the owned pet count has reached this index or the player can pay the
        // pet's sale price. If neither holds, the row's active state is left as it was, and the
        // rest of the method still runs.
        if (PxTapGameControl.instance.m_PetCount >= this.m_Number || PXSave.instance.coin >= PetForm.GetSoldCoin(m_Number))
        {
            this.gameObject.SetActive(true);
            // All skill icons are hidden first, so the loop further down can show exactly as many
            // as have been learned.
            for (int i = 0; i < m_SkillSprite.Length; i++)
            {
                m_SkillSprite[i].gameObject.SetActive(false);
            }
            // Re-enabling the grid lets it lay the rows out again now that this one may have
            // become visible.
            m_Grid.enabled = true;
        }
        // PetSkill must run before the DPS formulas, because they read
        // PetForm.instance.m_AtkBuff[m_Number], which PetSkill zeroes and refills.
        PetSkill();

        // Decay factor of the DPS formula. For a base pet it is 0.904^(lv-1) * (1 - 0.019*min(n+1,
        // 15))^(n+1), with n = m_Number; for pet 0 at level 1 that is 1 * 0.981 = 0.981. The Max
        // with 1e-308 keeps the factor from underflowing to 0 at very high levels. The float
        // literals are widened to double, so the bases are their float approximations.
        double power = i_evolution == 0 ? Math.Max(Math.Pow(0.904f, i_lv - 1f) * Math.Pow(1f - 0.019f * Mathf.Min(m_Number + 1f, 15f), m_Number + 1f), Math.Pow(10, -308)) :
           Math.Max(Math.Pow(0.904f, i_lv - 1001f) * Math.Pow(0.715f, m_Number + 33f), Math.Pow(10, -308));
        // Growth term 1.075^lv - 1. It is 0 at level 0, so a pet that is not bought yet has a zero
        // formula DPS; evolved pets count levels from 1000.
        double g = i_evolution == 0 ? Math.Pow(1.075f, i_lv) - 1 : Math.Pow(1.075f, i_lv - 1000f) - 1;
        // Price of level lv+1 while at level lv: ceil(sale price * 1.075^lv * (1 -
        // m_Upgrade_SD/100)), ten times that when evolved. With a sale price of 50, lv 0 and no
        // discount this is 50; at lv 1 it is ceil(53.75) = 54.
        double Baseprice = i_evolution == 0 ? Math.Ceiling(PetForm.GetSoldCoin(this.m_Number) * Math.Pow(1.075f, i_lv) * (1.0f - ArtifactForm.instance.m_Upgrade_SD / 100f)) :
            Math.Ceiling(PetForm.GetSoldCoin(this.m_Number) * 10d * Math.Pow(1.075f, i_lv) * (1.0f - ArtifactForm.instance.m_Upgrade_SD / 100f));
        // Floor of power*g*Baseprice/0.75, multiplied by: the pet's attack buff plus the all-pet
        // attack percentage; artifact, equipment and soul-equipment damage (the last two truncated
        // to int); the skill utility; 1 + 0.5 per strengthening; and Max(1, 10 * the lowest
        // strengthen count of all pets). A flat ChangeBuffPetDPS is then added from level 1 on,
        // since Min(1, lv) is 0 at level 0. For pet 0 at level 1 with a sale price of 50: 0.981 *
        // 0.075 * 54 / 0.75 = 5.30, floored to 5.
        this.m_Dps = Math.Floor(power * g * Baseprice / 0.75) * (1.0f + (PetForm.instance.m_AtkBuff[m_Number] + PetForm.GetPetSkillAllAtk()) / 100.0f)
            * (1.0f + (ArtifactForm.instance.m_AFDPS + (int)EquipmentForm.GetAllDamage() + (int)SoulEquipmentForm.GetAllDamage()) / 100f)
            * OtherSkillForm.GetSkillUtility(1)
            * (1.0f + PetForm.instance.m_StrengthenCount[m_Number] * 0.5f)
            * Math.Max(1, PetEnhancement() * 10) + HeroForm.instance.m_ChangeBuffPetDPS * Mathf.Min(1, i_lv);

        // The same three factors one level higher: power2 uses lv where power used lv-1, and g2
        // and Baseprice2 use lv+1, so m_DpsUp - m_Dps is the gain of one level. In the example
        // above, level 2 gives floor(0.887 * 0.156 * 58 / 0.75) = 10, a gain of 5 before the
        // multipliers. The flat ChangeBuffPetDPS term is identical in both and cancels in the
        // difference.
        double power2 = i_evolution == 0 ? Math.Max(Math.Pow(0.904f, i_lv) * Math.Pow(1f - 0.019f * Mathf.Min(m_Number + 1f, 15f), m_Number + 1f), Math.Pow(10, -308)) :
            Math.Max(Math.Pow(0.904f, i_lv - 1000f) * Math.Pow(0.715f, m_Number + 33f), Math.Pow(10, -308));
        double g2 = i_evolution == 0 ? Math.Pow(1.075f, i_lv + 1f) - 1 : Math.Pow(1.075f, i_lv - 999f) - 1;
        double Baseprice2 = i_evolution == 0 ? Math.Ceiling(PetForm.GetSoldCoin(this.m_Number) * Math.Pow(1.075f, i_lv + 1f) * (1.0f - ArtifactForm.instance.m_Upgrade_SD / 100f)) :
            Math.Ceiling(PetForm.GetSoldCoin(this.m_Number) * 10d * Math.Pow(1.075f, i_lv + 1f) * (1.0f - ArtifactForm.instance.m_Upgrade_SD / 100f));
        this.m_DpsUp = Math.Floor(power2 * g2 * Baseprice2 / 0.75) * (1.0f + (PetForm.instance.m_AtkBuff[m_Number] + PetForm.GetPetSkillAllAtk()) / 100.0f)
            * (1.0f + (ArtifactForm.instance.m_AFDPS + (int)EquipmentForm.GetAllDamage() + (int)SoulEquipmentForm.GetAllDamage()) / 100f)
            * OtherSkillForm.GetSkillUtility(1)
            * (1.0f + PetForm.instance.m_StrengthenCount[m_Number] * 0.5f)
            * Math.Max(1, PetEnhancement() * 10) + HeroForm.instance.m_ChangeBuffPetDPS * Mathf.Min(1, i_lv);

        // Requests for 1 or 2 are replaced by GetLearningSkills, which returns 2 when a skill
        // threshold has been reached but not yet learned and 1 otherwise. States 0 and 3 pass
        // through unchanged.
        this.m_BtnState = i_BtnState == 1 || i_BtnState == 2 ? GetLearningSkills(i_lv) : i_BtnState;
        this.m_LvText.text = i_lv.ToString();
        this.m_DpsText.text = ACValue.instance.SetString(m_Dps);
        this.m_Head.spriteName = PetForm.GetName(m_Number);
        this.m_Evolution = i_evolution;
        this.m_PetName.text = TextLocalization.Language.text(PetForm.GetName(m_Number));
        this.m_Lv = i_lv;
        // Shows one icon per learned skill, counting from the first; the count comes straight from
        // PetForm, not from i_lv.
        for (int i = 0; i < PetForm.instance.m_SkillCount[m_Number]; i++)
        {
            m_SkillSprite[i].gameObject.SetActive(true);
        }
        // Publishes the computed DPS and final state into PetForm, so code outside this row can
        // read them without calling SetItem again.
        PetForm.instance.m_Dps[m_Number] = this.m_Dps;
        PetForm.instance.m_State[m_Number] = this.m_BtnState;
        // Buy state. The price is Baseprice for the level passed in; at level 0 that is the sale
        // price after the m_Upgrade_SD discount.
        if (m_BtnState == 0)
        {
            this.m_SpendCoin = Baseprice;
            // A balance exactly equal to the price counts as affordable, here and in every
            // affordability check below.
            if (PXSave.instance.coin >= this.m_SpendCoin)
            {
                m_Btn.GetComponent<UISprite>().spriteName = "ADF01";
                m_Btn.GetComponent<UISprite>().color = new Color(1f, 1f, 1f);
                m_Btn.GetComponent<BoxCollider>().enabled = true;
                m_BtnTitle.text = TextLocalization.Language.text("cohtap108");
                m_BtnText.text = "DPS " + ACValue.instance.SetString(this.m_DpsUp - this.m_Dps);
                m_SpendCoinText.text = ACValue.instance.SetString(this.m_SpendCoin);
                m_SpendSprite.spriteName = "o1";
                m_SpendSprite.width = 24;
                m_SpendSprite.height = 30;
            }
            else
            {
                m_Btn.GetComponent<UISprite>().spriteName = "ADF01";
                // An unaffordable action is shown at 60% brightness, and disabling the BoxCollider
                // stops the click from reaching OnClickBtn at all.
                m_Btn.GetComponent<UISprite>().color = new Color(0.6f, 0.6f, 0.6f);
                m_Btn.GetComponent<BoxCollider>().enabled = false;
                m_BtnTitle.text = TextLocalization.Language.text("cohtap108");
                m_BtnText.text = TextLocalization.Language.text("cannotAfford");
                m_SpendCoinText.text = ACValue.instance.SetString(this.m_SpendCoin);
                m_SpendSprite.spriteName = "o1";
                m_SpendSprite.width = 24;
                m_SpendSprite.height = 30;
            }
        }
        else if (m_BtnState == 1)
        {
            // At level 1000 and above an unevolved pet evolves instead of levelling. Its price is
            // ceil(10.75 * sale price * 1.075^1000 * discount). The DPS gain shown is still the
            // one-level gain of the base formula computed above.
            if (m_Lv >= 1000 && m_Evolution == 0)
            {
                this.m_SpendCoin = Math.Ceiling(10.75 * PetForm.GetSoldCoin(this.m_Number) * Math.Pow(1.075f, 1000) * (1.0f - ArtifactForm.instance.m_Upgrade_SD / 100f));
                m_Btn.GetComponent<UISprite>().spriteName = "ADF01";
                m_BtnTitle.text = TextLocalization.Language.text("cohtap109");
                m_BtnText.text = "+DPS " + ACValue.instance.SetString(this.m_DpsUp - this.m_Dps);
                m_SpendCoinText.text = ACValue.instance.SetString(this.m_SpendCoin);
                m_SpendSprite.spriteName = "o1";
                m_SpendSprite.width = 24;
                m_SpendSprite.height = 30;
                if (PXSave.instance.coin >= this.m_SpendCoin)
                {

                    m_Btn.GetComponent<UISprite>().color = new Color(1f, 1f, 1f);
                    m_Btn.GetComponent<BoxCollider>().enabled = true;
                }
                else
                {
                    m_Btn.GetComponent<UISprite>().color = new Color(0.6f, 0.6f, 0.6f);
                    m_Btn.GetComponent<BoxCollider>().enabled = false;
                }
            }
            else
            {
                // Batch level-up counted from PetForm's stored level rather than i_lv.
                // PetForm.instance.m_LvUpxN picks the batch: 1, 10 or 100 levels, and any other
                // value buys as many as the coins allow.
                int _Lv = PetForm.instance.m_Lv[m_Number];

                double spendcoin = 0;
                double allSpendCoin = 0;

                // One level: _Lv becomes the target level, and its price uses the exponent _Lv-1,
                // the same price Baseprice gives for the level below.
                if (PetForm.instance.m_LvUpxN == 1)
                {
                    _Lv++;
                    spendcoin = m_Evolution == 0 ? Math.Ceiling(PetForm.GetSoldCoin(this.m_Number) * Math.Pow(1.075f, _Lv - 1f) * (1.0f - ArtifactForm.instance.m_Upgrade_SD / 100f)) :
                         Math.Ceiling(PetForm.GetSoldCoin(this.m_Number) * 10d * Math.Pow(1.075f, _Lv - 1f) * (1.0f - ArtifactForm.instance.m_Upgrade_SD / 100f));
                    allSpendCoin += spendcoin;
                }
                else if (PetForm.instance.m_LvUpxN == 10 || PetForm.instance.m_LvUpxN == 100)
                {
                    // Sums N consecutive level prices without checking coins, so the total can
                    // exceed the balance and the button then greys out. From level 0 with a sale
                    // price of 50, x10 costs 50 + 54 + 58 + 63 + 67 + 72 + 78 + 83 + 90 + 96 =
                    // 711.
                    for (int i = 0; i < PetForm.instance.m_LvUpxN; i++)
                    {
                        _Lv++;
                        spendcoin = m_Evolution == 0 ? Math.Ceiling(PetForm.GetSoldCoin(this.m_Number) * Math.Pow(1.075f, _Lv - 1f) * (1.0f - ArtifactForm.instance.m_Upgrade_SD / 100f)) :
                        Math.Ceiling(PetForm.GetSoldCoin(this.m_Number) * 10d * Math.Pow(1.075f, _Lv - 1f) * (1.0f - ArtifactForm.instance.m_Upgrade_SD / 100f));
                        allSpendCoin += spendcoin;
                    }
                }
                else
                {
                    // Adds levels until the running total exceeds the coins, then drops the last
                    // one. With 120 coins from level 0 (prices 50, 54, 58) the total reaches 162,
                    // the 58 is dropped, and 2 levels for 104 are offered. With 40 coins, dropping
                    // the single 50 would leave 0, so that level is put back and shown
                    // unaffordable. If all 10000 steps fit, nothing is dropped.
                    for (int i = 0; i < 10000; i++)
                    {
                        if (allSpendCoin > PXSave.instance.coin)
                        {
                            _Lv--;
                            allSpendCoin -= spendcoin;
                            if (allSpendCoin == 0)
                            {
                                _Lv++;
                                allSpendCoin += spendcoin;
                            }
                            break;
                        }
                        _Lv++;
                        spendcoin = m_Evolution == 0 ? Math.Ceiling(PetForm.GetSoldCoin(this.m_Number) * Math.Pow(1.075f, _Lv - 1f) * (1.0f - ArtifactForm.instance.m_Upgrade_SD / 100f)) :
                        Math.Ceiling(PetForm.GetSoldCoin(this.m_Number) * 10d * Math.Pow(1.075f, _Lv - 1f) * (1.0f - ArtifactForm.instance.m_Upgrade_SD / 100f));
                        allSpendCoin += spendcoin;
                    }
                }

                // Recomputes m_DpsUp at the batch's target level with the same formula as m_Dps,
                // so the button shows the DPS gained by the whole batch. The flat term still uses
                // i_lv.
                power2 = m_Evolution == 0 ? Math.Max(Math.Pow(0.904f, _Lv - 1f) * Math.Pow(1f - 0.019f * Mathf.Min(m_Number + 1f, 15f), m_Number + 1f), Math.Pow(10, -308)) :
                    Math.Max(Math.Pow(0.904f, _Lv - 1001f) * Math.Pow(0.715f, m_Number + 33f), Math.Pow(10, -308));
                g2 = m_Evolution == 0 ? Math.Pow(1.075f, _Lv) - 1 : Math.Pow(1.075f, _Lv - 1000f) - 1;
                Baseprice2 = m_Evolution == 0 ? Math.Ceiling(PetForm.GetSoldCoin(this.m_Number) * Math.Pow(1.075f, _Lv) * (1.0f - ArtifactForm.instance.m_Upgrade_SD / 100f)) :
                    Math.Ceiling(PetForm.GetSoldCoin(this.m_Number) * 10d * Math.Pow(1.075f, _Lv) * (1.0f - ArtifactForm.instance.m_Upgrade_SD / 100f));
                this.m_DpsUp = Math.Floor(power2 * g2 * Baseprice2 / 0.75) * (1.0f + (PetForm.instance.m_AtkBuff[m_Number] + PetForm.GetPetSkillAllAtk()) / 100.0f)
                * (1.0f + (ArtifactForm.instance.m_AFDPS + (int)EquipmentForm.GetAllDamage() + (int)SoulEquipmentForm.GetAllDamage()) / 100f)
            * OtherSkillForm.GetSkillUtility(1)
            * (1.0f + PetForm.instance.m_StrengthenCount[m_Number] * 0.5f)
            * Math.Max(1, PetEnhancement() * 10) + HeroForm.instance.m_ChangeBuffPetDPS * Mathf.Min(1, i_lv);

                this.m_SpendCoin = allSpendCoin;
                m_Btn.GetComponent<UISprite>().spriteName = "ADF01";
                // Each "X" in the localized title becomes the number of levels in the batch. The
                // count subtracts i_lv, while the loop started from PetForm's stored level.
                m_BtnTitle.text = TextLocalization.Language.text("cohtap103_1").Replace("X", (_Lv - i_lv).ToString());
                m_BtnText.text = "+DPS " + ACValue.instance.SetString(this.m_DpsUp - this.m_Dps);
                m_SpendCoinText.text = ACValue.instance.SetString(this.m_SpendCoin);
                m_SpendSprite.spriteName = "o1";
                m_SpendSprite.width = 24;
                m_SpendSprite.height = 30;
                if (PXSave.instance.coin >= this.m_SpendCoin)
                {

                    m_Btn.GetComponent<UISprite>().color = new Color(1f, 1f, 1f);
                    m_Btn.GetComponent<BoxCollider>().enabled = true;
                }
                else
                {
                    m_Btn.GetComponent<UISprite>().color = new Color(0.6f, 0.6f, 0.6f);
                    m_Btn.GetComponent<BoxCollider>().enabled = false;
                }
            }
        }
        else if (m_BtnState == 2)
        {
            // The next skill's threshold level is the entry at index "skills learned so far" in
            // the base or evolved table. State 2 comes from GetLearningSkills, which only returns
            // it when an index at or above the count qualifies, so the index is within the table.
            int nextSkillLevel = m_Evolution == 0 ? PetForm.instance.m_LearningSkills[PetForm.GetSkillCount(m_Number)] : PetForm.instance.m_EvoLearningSkills[PetForm.GetSkillCount(m_Number)];

            // Base pets pay ceil(sale price * 1.075^threshold * 5 * discount); with a sale price
            // of 50 and a threshold of 10 that is ceil(515.26) = 516. Evolved pets use 0.5 instead
            // of 5. The base here is the double 1.075, not the float literal used in the level
            // prices.
            this.m_SpendCoin = m_Evolution == 0 ? Math.Ceiling(PetForm.GetSoldCoin(m_Number) * Math.Pow(1.075, nextSkillLevel) * 5 * (1.0f - ArtifactForm.instance.m_Upgrade_SD / 100f))
                : Math.Ceiling(PetForm.GetSoldCoin(m_Number) * Math.Pow(1.075, nextSkillLevel) * 0.5 * (1.0f - ArtifactForm.instance.m_Upgrade_SD / 100f));
            if (PXSave.instance.coin >= this.m_SpendCoin)
            {
                m_Btn.GetComponent<UISprite>().spriteName = "ADF01";
                m_Btn.GetComponent<UISprite>().color = new Color(1f, 1f, 1f);
                m_Btn.GetComponent<BoxCollider>().enabled = true;
                m_BtnTitle.text = TextLocalization.Language.text("cohtap101");
                // Shows the number of the skill being learned, one more than the count already
                // held.
                m_BtnText.text = TextLocalization.Language.text("lskill_2") + (PetForm.GetSkillCount(m_Number) + 1);
                m_SpendCoinText.text = ACValue.instance.SetString(this.m_SpendCoin);
                m_SpendSprite.spriteName = "o1";
                m_SpendSprite.width = 24;
                m_SpendSprite.height = 30;
            }
            else
            {
                m_Btn.GetComponent<UISprite>().spriteName = "ADF01";
                m_Btn.GetComponent<UISprite>().color = new Color(0.6f, 0.6f, 0.6f);
                m_Btn.GetComponent<BoxCollider>().enabled = false;
                m_BtnTitle.text = TextLocalization.Language.text("cohtap101");
                m_BtnText.text = TextLocalization.Language.text("lskill_2") + (PetForm.GetSkillCount(m_Number) + 1);
                m_SpendCoinText.text = ACValue.instance.SetString(this.m_SpendCoin);
                m_SpendSprite.spriteName = "o1";
                m_SpendSprite.width = 24;
                m_SpendSprite.height = 30;
            }
        }
        else if (m_BtnState == 3)
        {
            // State 3 is reviving a dead pet for gems. PetForm.GetRebornTime returns a date string
            // (in server time) that is parsed with the current culture.
            System.DateTime RebornTime = Convert.ToDateTime(PetForm.GetRebornTime(m_Number));
            TimeSpan RebornSpan = RebornTime.Subtract(ZallaDexLogin.GameServer.ServerTime);
            // Gems = 20 * log10(seconds left until rebirth). With 1000 seconds left that is 20 * 3
            // = 60; with 100 seconds, 40; in the last second, or once the time has passed, 0.
            m_Gem = (int)(20 * Math.Log10(Math.Max(1d, RebornSpan.TotalSeconds)));
            // The revive button is always enabled, whatever the gem balance; OnClickBtn checks the
            // gems and shows a notice if they fall short.
            m_Btn.GetComponent<UISprite>().spriteName = "ADF01";
            m_Btn.GetComponent<UISprite>().color = new Color(1f, 1f, 1f);
            m_Btn.GetComponent<BoxCollider>().enabled = true;
            m_BtnTitle.text = TextLocalization.Language.text("cohtap107");
            // The label shows the gem price, and the spend icon is swapped from the coin sprite to
            // the gem sprite with its own height.
            m_SpendCoinText.text = ACValue.instance.SetString(m_Gem);
            m_SpendSprite.spriteName = "o2";
            m_SpendSprite.width = 24;
            m_SpendSprite.height = 27;
        }
    }

    /// <summary>
    /// Every action goes through ZallaDexLogin.GameServer.petQuery. Apart from the evolve writes
    /// and the daily-level count in state 1, local state changes and currency charges happen only
    /// in the callbacks when err is null.
    /// </summary>
    void OnClickBtn(GameObject i_go)
    {
        MasterAudio.PlaySoundAndForget("LevelUp");
        // The collider is disabled at once so a second click cannot send a duplicate query.
        // Nothing here turns it back on; the next SetItem does, also after a failure or a gem
        // notice.
        m_Btn.GetComponent<BoxCollider>().enabled = false;
        switch (m_BtnState)
        {
            case 0:
                // Loading.WaitShow is paired with Loading.Hide at the start of each callback, on
                // success and failure alike.
                Loading.WaitShow();
                ZallaDexLogin.GameServer.petQuery(new ZallaDexLogin.PetQuery(ZallaDexLogin.PetAction.buyPet, PetForm.GetName(this.m_Number))
                    , delegate (string err, string message)
                    {
                        Loading.Hide();
                        if (err == null)
                        {
                            // After a purchase the pet is alive at level 1 in state 1, and
                            // m_PetCount grows, which feeds the visibility test of the following
                            // rows.
                            PetForm.instance.m_State[m_Number] = 1;
                            PetForm.instance.m_Lv[m_Number] = 1;
                            PxTapGameControl.instance.m_Pet[m_Number].OpenPet(1);
                            PxTapGameControl.instance.m_PetCount++;
                            // Charges the price stored by the last SetItem, not a freshly computed
                            // one.
                            PXSave.pay(InGameCurrency.coin, this.m_SpendCoin);
                            PxTapGameControl.instance.UIUpdateNOW();

                        }
                        else
                        {
                            TextEffect.Notice(TextLocalization.Language.text("reportFail"));
                        }
                    });
                break;
            case 1:
                // The batch is recomputed here from PetForm's stored level and the current coins,
                // not copied from SetItem. The callback later charges this allSpendCoin.
                int _Lv = PetForm.instance.m_Lv[m_Number];
                double spendcoin = 0;
                double allSpendCoin = 0;
                // Evolution, skill count and the daily level counter are saved before anything is
                // written, so the failure callback can restore all three.
                int _Evolution = PetForm.GetEvolution(m_Number);
                int _SkillCount = PetForm.GetSkillCount(m_Number);
                double _DailyPetLevel = PXSave.instance.Daily_PetLevel;
                // Evolving writes the evolution flag and resets the skill count in PetForm before
                // the request is sent, and a refused request puts both back, with the daily count
                // the levels below add. The cost is the evolve price already shown.
                if (m_Lv >= 1000 && m_Evolution == 0)
                {
                    // Written before the query is built, so the request sends skill count 0 and
                    // GetLearningSkills reads the evolved threshold table.
                    PetForm.instance.m_Evolution[m_Number] = 1;
                    PetForm.instance.m_SkillCount[m_Number] = 0;
                    // Evolving raises the level by one, past 1000, and charges the evolve price
                    // from SetItem.
                    _Lv++;
                    spendcoin = this.m_SpendCoin;
                    allSpendCoin = spendcoin;
                }
                else if (PetForm.instance.m_LvUpxN == 1)
                {
                    _Lv++;
                    // Level L costs 1.075^(L-1), as SetItem shows it, and Daily_PetLevel counts each
                    // level bought.
                    spendcoin = m_Evolution == 0 ? Math.Ceiling(PetForm.GetSoldCoin(this.m_Number) * Math.Pow(1.075f, _Lv - 1f) * (1.0f - ArtifactForm.instance.m_Upgrade_SD / 100f)) :
                    Math.Ceiling(PetForm.GetSoldCoin(this.m_Number) * 10d * Math.Pow(1.075f, _Lv - 1f) * (1.0f - ArtifactForm.instance.m_Upgrade_SD / 100f));
                    allSpendCoin += spendcoin;
                    PXSave.instance.Daily_PetLevel += 1;
                }
                else if (PetForm.instance.m_LvUpxN == 10 || PetForm.instance.m_LvUpxN == 100)
                {
                    // Unlike SetItem, this loop checks the coins before each step; once the total
                    // has passed the balance, the last level and its daily count are taken off and
                    // the loop stops.
                    for (int i = 0; i < PetForm.instance.m_LvUpxN; i++)
                    {
                        if (allSpendCoin > PXSave.instance.coin)
                        {
                            _Lv--;
                            allSpendCoin -= spendcoin;
                            PXSave.instance.Daily_PetLevel -= 1;
                            break;
                        }
                        _Lv++;
                        spendcoin = m_Evolution == 0 ? Math.Ceiling(PetForm.GetSoldCoin(this.m_Number) * Math.Pow(1.075f, _Lv - 1f) * (1.0f - ArtifactForm.instance.m_Upgrade_SD / 100f)) :
                       Math.Ceiling(PetForm.GetSoldCoin(this.m_Number) * 10d * Math.Pow(1.075f, _Lv - 1f) * (1.0f - ArtifactForm.instance.m_Upgrade_SD / 100f));
                        allSpendCoin += spendcoin;
                        PXSave.instance.Daily_PetLevel += 1;
                    }
                }
                else
                {
                    // The max batch is the same as in SetItem: at most 10000 steps, with the last
                    // unaffordable level removed. If nothing would remain, the level is kept, with
                    // its daily count.
                    for (int i = 0; i < 10000; i++)
                    {
                        if (allSpendCoin > PXSave.instance.coin)
                        {
                            _Lv--;
                            allSpendCoin -= spendcoin;
                            PXSave.instance.Daily_PetLevel -= 1;
                            if (allSpendCoin == 0)
                            {
                                _Lv++;
                                allSpendCoin += spendcoin;
                                PXSave.instance.Daily_PetLevel += 1;
                            }
                            break;
                        }
                        _Lv++;
                        spendcoin = m_Evolution == 0 ? Math.Ceiling(PetForm.GetSoldCoin(this.m_Number) * Math.Pow(1.075f, _Lv - 1f) * (1.0f - ArtifactForm.instance.m_Upgrade_SD / 100f)) :
                           Math.Ceiling(PetForm.GetSoldCoin(this.m_Number) * 10d * Math.Pow(1.075f, _Lv - 1f) * (1.0f - ArtifactForm.instance.m_Upgrade_SD / 100f));
                        allSpendCoin += spendcoin;
                        PXSave.instance.Daily_PetLevel += 1;
                    }
                }
                // The query carries the number of levels gained (the target level minus PetForm's
                // level) and the current skill count. The status is alive when no skill is pending
                // at the target level and dead when GetLearningSkills returns 2.
                Loading.WaitShow();
                ZallaDexLogin.GameServer.petQuery(new ZallaDexLogin.PetQuery(ZallaDexLogin.PetAction.levelUpPet, PetForm.GetName(this.m_Number)
                    , _Lv - PetForm.GetLv(m_Number), PetForm.GetSkillCount(m_Number), (GetLearningSkills(_Lv) == 1 ? ZallaDexLogin.PetStatus.alive
                    : ZallaDexLogin.PetStatus.dead)), delegate (string err, string message)
                    {
                        Loading.Hide();
                        if (err == null)
                        {
                            // The lambda captures _Lv and allSpendCoin, so the values committed
                            // here are the ones that were sent, even if the coins change while
                            // waiting.
                            PetForm.instance.m_Lv[m_Number] = _Lv;
                            PetForm.instance.m_State[m_Number] = GetLearningSkills(PetForm.GetLv(m_Number));
                            PxTapGameControl.instance.m_Pet[m_Number].LevelUPEffect();
                            // Pays the batch total computed in this handler, which can differ from
                            // the m_SpendCoin that SetItem displayed.
                            PXSave.pay(InGameCurrency.coin, allSpendCoin);
                            PxTapGameControl.instance.UIUpdateNOW();
                        }
                        else
                        {
                            // Only evolution, skill count and the daily counter need restoring,
                            // since level, state and coins are written on success alone.
                            PetForm.instance.m_Evolution[m_Number] = _Evolution;
                            PetForm.instance.m_SkillCount[m_Number] = _SkillCount;
                            PXSave.instance.Daily_PetLevel = _DailyPetLevel;
                            TextEffect.Notice(TextLocalization.Language.text("reportFail"));
                        }
                    });
                break;
            case 2:
                // Learning a skill is sent as a level-up of 0 levels with the skill count one
                // higher. The status is worked out from the count before it grows, and
                // OnLearnSkill applies the increment.
                Loading.WaitShow();
                ZallaDexLogin.GameServer.petQuery(new ZallaDexLogin.PetQuery(ZallaDexLogin.PetAction.levelUpPet, PetForm.GetName(this.m_Number)
                    , 0, PetForm.GetSkillCount(m_Number) + 1, GetLearningSkills(PetForm.GetLv(m_Number)) == 1 ? ZallaDexLogin.PetStatus.alive
                    : ZallaDexLogin.PetStatus.dead), OnLearnSkill);
                break;
            case 3:
                // The gem check happens only at click time; the revive price itself was fixed when
                // SetItem last ran.
                if (PXSave.instance.gem >= m_Gem)
                {
                    Loading.WaitShow();
                    // A default DateTime value is passed with the revive request.
                    ZallaDexLogin.GameServer.petQuery(new ZallaDexLogin.PetQuery(ZallaDexLogin.PetAction.liveDeadPet, PetForm.GetName(m_Number)
                        , (GetLearningSkills(PetForm.GetLv(m_Number)) == 1 ? ZallaDexLogin.PetStatus.alive : ZallaDexLogin.PetStatus.dead), new DateTime()), OnRevivalPet);

                }
                else
                {
                    TextEffect.Notice(TextLocalization.Language.text("cannotAffordGem"));
                }
                break;
        }

    }

    /// <summary>
    /// Callback of the revive query. On success the pet's state is re-derived from its stored
    /// level, and the pet object is reopened with mode 4.
    /// </summary>
    void OnRevivalPet(string err, string message)
    {
        Loading.Hide();
        if (err == null)
        {
            PetForm.instance.m_State[this.m_Number] = GetLearningSkills(PetForm.GetLv(m_Number));
            PxTapGameControl.instance.m_Pet[this.m_Number].OpenPet(4);
            // The gem spend is charged locally and also reported through a stats query, whose
            // reply goes to PxTapGameControl.instance.UpdateUI.
            PXSave.pay(InGameCurrency.gem, m_Gem);
            ZallaDexLogin.GameServer.statsQuery(new ZallaDexLogin.StatsQuery(ZallaDexLogin.StatsAction.spend, "gem", m_Gem), PxTapGameControl.instance.UpdateUI);
            PxTapGameControl.instance.UIUpdateNOW();
        }
        else
        {
            TextEffect.Notice(TextLocalization.Language.text("reportFail"));
        }
    }
    /// <summary>
    /// Callback of the learn-skill query. The increment must come before the state is re-derived,
    /// so the next threshold decides between 1 and 2.
    /// </summary>
    void OnLearnSkill(string err, string message)
    {
        Loading.Hide();
        if (err == null)
        {
            PetForm.instance.m_SkillCount[this.m_Number]++;
            PetForm.instance.m_State[this.m_Number] = GetLearningSkills(PetForm.GetLv(m_Number));
            PxTapGameControl.instance.m_Pet[m_Number].LevelUPEffect();
            // Charges the skill price stored by SetItem in state 2.
            PXSave.pay(InGameCurrency.coin, this.m_SpendCoin);
            PxTapGameControl.instance.UIUpdateNOW();
        }
        else
        {
            TextEffect.Notice(TextLocalization.Language.text("reportFail"));
        }
    }
    /// <summary>
    /// Hides the row and re-enables the grid so it can lay out the remaining rows again.
    /// </summary>
    public void CloseUI()
    {
        this.gameObject.SetActive(false);
        m_Grid.enabled = true;
    }
    /// <summary>
    /// Opens the detail panel for this pet index.
    /// </summary>
    void OnPetInfo(GameObject i_go)
    {
        MasterAudio.PlaySoundAndForget("Click");
        m_PetInfoUI.OpenUI(m_Number);
    }
    /// <summary>
    /// Returns 2 when some threshold index i at or above the learned skill count has a threshold no
    /// higher than i_lv, and 1 otherwise. For example, with a table of 10, 25 and 50 and one skill
    /// learned, level 30 matches index 1 and gives 2, while level 20 gives 1. The base or evolved
    /// table is chosen by PetForm's stored evolution, not by m_Evolution.
    /// </summary>
    public int GetLearningSkills(int i_lv)
    {
        if (PetForm.GetEvolution(m_Number) == 0)
        {
            // Entries below the learned count are skipped, and the table need not be sorted, since
            // any qualifying later entry returns 2.
            for (int i = 0; i < PetForm.instance.m_LearningSkills.Length; i++)
            {
                if (i_lv >= PetForm.instance.m_LearningSkills[i] && PetForm.GetSkillCount(m_Number) <= i)
                {
                    return 2;
                }
            }
            // With every threshold either learned or above i_lv, the pet counts as alive.
            return 1;
        }
        else
        {
            for (int i = 0; i < PetForm.instance.m_EvoLearningSkills.Length; i++)
            {
                if (i_lv >= PetForm.instance.m_EvoLearningSkills[i] && PetForm.GetSkillCount(m_Number) <= i)
                {
                    return 2;
                }
            }
            return 1;
        }
    }
    /// <summary>
    /// Smallest strengthen count over every pet slot in PxTapGameControl.instance.m_Pet, and 0 for
    /// an empty array. With counts 3, 1 and 2 it returns 1, which SetItem turns into a DPS factor
    /// of Max(1, 10) = 10.
    /// </summary>
    public int PetEnhancement()
    {
        int lowestCount = 0;
        // Slot 0 seeds the minimum and each later slot can only lower it.
        for (int i = 0; i < PxTapGameControl.instance.m_Pet.Length; i++)
        {
            if (i == 0)
            {
                lowestCount = PetForm.GetStrengthenCount(i);
            }
            else
            {
                if (lowestCount > PetForm.GetStrengthenCount(i))
                {
                    lowestCount = PetForm.GetStrengthenCount(i);
                }
            }
        }
        return lowestCount;
    }
    /// <summary>
    /// Turns the learned skill count into bonuses: for each skill index below the count, the pet's
    /// table adds one amount to one slot. Only indices 0 to 6 have effects, so counts above 7 add
    /// nothing more, and pet numbers outside 0 to 32 just get their slots zeroed.
    /// </summary>
    public void PetSkill()
    {
        int petSkillCount = PetForm.GetSkillCount(this.m_Number);
        // These eight per-pet slots are zeroed so each call rebuilds them from scratch. m_DDMGpasu
        // is one shared field, not indexed by pet.
        PetForm.instance.m_AllAtkBuff[m_Number] = 0;
        PetForm.instance.m_AtkBuff[m_Number] = 0;
        PetForm.instance.m_DMGpasu[m_Number] = 0;
        PetForm.instance.m_Critpasu[m_Number] = 0;
        PetForm.instance.m_CritDamage[m_Number] = 0;
        PetForm.instance.m_addCoin[m_Number] = 0;
        PetForm.instance.m_addRWCoin[m_Number] = 0;
        PetForm.instance.m_BossAddDamage[m_Number] = 0;

        // The tables below give totals for all seven skills; with fewer skills only the first
        // entries count.
        switch (m_Number)
        {

            // With seven skills pet 0 holds m_AtkBuff 50+100+1000+10000 = 11150, so its SetItem
            // attack factor is 1 + 11150/100 = 112.5 before the all-pet term. It also holds
            // m_AllAtkBuff 10+25 = 35 and m_CritDamage 10.
            case 0:
                for (int i = 0; i < petSkillCount; i++)
                {
                    if (i == 0)
                    {
                        PetForm.instance.m_AtkBuff[m_Number] += 50;
                    }
                    else if (i == 1)
                    {
                        PetForm.instance.m_AtkBuff[m_Number] += 100;
                    }
                    else if (i == 2)
                    {
                        PetForm.instance.m_AllAtkBuff[m_Number] += 10;
                    }
                    else if (i == 3)
                    {
                        PetForm.instance.m_CritDamage[m_Number] += 10;
                    }
                    else if (i == 4)
                    {
                        PetForm.instance.m_AtkBuff[m_Number] += 1000;
                    }
                    else if (i == 5)
                    {
                        PetForm.instance.m_AllAtkBuff[m_Number] += 25;
                    }
                    else if (i == 6)
                    {
                        PetForm.instance.m_AtkBuff[m_Number] += 10000;
                    }
                }
                break;

            // Pet 1 reaches m_AtkBuff 100+1000+10000 = 11100, plus m_DMGpasu 0.4, m_AllAtkBuff 10
            // and m_addCoin 10. Its first skill adds 5 to the shared m_DDMGpasu instead of a
            // per-pet slot.
            case 1:
                for (int i = 0; i < petSkillCount; i++)
                {
                    if (i == 0)
                    {
                        PetForm.instance.m_DDMGpasu += 5;
                    }
                    else if (i == 1)
                    {
                        PetForm.instance.m_AtkBuff[m_Number] += 100;
                    }
                    else if (i == 2)
                    {
                        PetForm.instance.m_AtkBuff[m_Number] += 1000;
                    }
                    else if (i == 3)
                    {
                        PetForm.instance.m_DMGpasu[m_Number] += 0.4f;
                    }
                    else if (i == 4)
                    {
                        PetForm.instance.m_AllAtkBuff[m_Number] += 10;
                    }
                    else if (i == 5)
                    {
                        PetForm.instance.m_addCoin[m_Number] += 10;
                    }
                    else if (i == 6)
                    {
                        PetForm.instance.m_AtkBuff[m_Number] += 10000;
                    }
                }
                break;
            // Pet 2 totals: m_AtkBuff 150, m_AllAtkBuff 10+30 = 40, m_addCoin 10, m_DMGpasu 0.4,
            // m_addRWCoin 20 and m_Critpasu 0.01.
            case 2:
                for (int i = 0; i < petSkillCount; i++)
                {
                    if (i == 0)
                    {
                        PetForm.instance.m_AtkBuff[m_Number] += 150;
                    }
                    else if (i == 1)
                    {
                        PetForm.instance.m_addCoin[m_Number] += 10;
                    }
                    else if (i == 2)
                    {
                        PetForm.instance.m_AllAtkBuff[m_Number] += 10;
                    }
                    else if (i == 3)
                    {
                        PetForm.instance.m_DMGpasu[m_Number] += 0.4f;
                    }
                    else if (i == 4)
                    {
                        PetForm.instance.m_addRWCoin[m_Number] += 20;
                    }
                    else if (i == 5)
                    {
                        PetForm.instance.m_Critpasu[m_Number] += 0.01f;
                    }
                    else if (i == 6)
                    {
                        PetForm.instance.m_AllAtkBuff[m_Number] += 30;
                    }
                }
                break;
            // Pet 3 totals: m_AtkBuff 100+800+500 = 1400, m_DMGpasu 0.4, m_CritDamage 5,
            // m_AllAtkBuff 20 and m_addRWCoin 20.
            case 3:
                for (int i = 0; i < petSkillCount; i++)
                {
                    if (i == 0)
                    {
                        PetForm.instance.m_AtkBuff[m_Number] += 100;
                    }
                    else if (i == 1)
                    {
                        PetForm.instance.m_AtkBuff[m_Number] += 800;
                    }
                    else if (i == 2)
                    {
                        PetForm.instance.m_DMGpasu[m_Number] += 0.4f;
                    }
                    else if (i == 3)
                    {
                        PetForm.instance.m_AtkBuff[m_Number] += 500;
                    }
                    else if (i == 4)
                    {
                        PetForm.instance.m_CritDamage[m_Number] += 5;
                    }
                    else if (i == 5)
                    {
                        PetForm.instance.m_AllAtkBuff[m_Number] += 20;
                    }
                    else if (i == 6)
                    {
                        PetForm.instance.m_addRWCoin[m_Number] += 20;
                    }
                }
                break;
            // Pet 4 totals: m_AtkBuff 300+10000 = 10300, m_addCoin 10+15 = 25, m_DMGpasu 0.4,
            // m_addRWCoin 20, and 5 on m_DDMGpasu.
            case 4:
                for (int i = 0; i < petSkillCount; i++)
                {
                    if (i == 0)
                    {
                        PetForm.instance.m_AtkBuff[m_Number] += 300;
                    }
                    else if (i == 1)
                    {
                        PetForm.instance.m_addCoin[m_Number] += 10;
                    }
                    else if (i == 2)
                    {
                        PetForm.instance.m_DMGpasu[m_Number] += 0.4f;
                    }
                    else if (i == 3)
                    {
                        PetForm.instance.m_addCoin[m_Number] += 15;
                    }
                    else if (i == 4)
                    {
                        PetForm.instance.m_addRWCoin[m_Number] += 20;
                    }
                    else if (i == 5)
                    {
                        PetForm.instance.m_DDMGpasu += 5;
                    }
                    else if (i == 6)
                    {
                        PetForm.instance.m_AtkBuff[m_Number] += 10000;
                    }
                }
                break;
            // Pet 5 totals: m_AtkBuff 200+700+10000 = 10900, m_AllAtkBuff 10+20 = 30, m_Critpasu
            // 0.02, and 5 on m_DDMGpasu.
            case 5:
                for (int i = 0; i < petSkillCount; i++)
                {
                    if (i == 0)
                    {
                        PetForm.instance.m_AtkBuff[m_Number] += 200;
                    }
                    else if (i == 1)
                    {
                        PetForm.instance.m_AtkBuff[m_Number] += 700;
                    }
                    else if (i == 2)
                    {
                        PetForm.instance.m_AllAtkBuff[m_Number] += 10;
                    }
                    else if (i == 3)
                    {
                        PetForm.instance.m_AllAtkBuff[m_Number] += 20;
                    }
                    else if (i == 4)
                    {
                        PetForm.instance.m_DDMGpasu += 5;
                    }
                    else if (i == 5)
                    {
                        PetForm.instance.m_Critpasu[m_Number] += 0.02f;
                    }
                    else if (i == 6)
                    {
                        PetForm.instance.m_AtkBuff[m_Number] += 10000;
                    }
                }
                break;
            // Pet 6 totals: m_AtkBuff 200+600 = 800, m_BossAddDamage 5+7 = 12, m_addRWCoin 20,
            // m_AllAtkBuff 30, and 5 on m_DDMGpasu.
            case 6:
                for (int i = 0; i < petSkillCount; i++)
                {
                    if (i == 0)
                    {
                        PetForm.instance.m_AtkBuff[m_Number] += 200;
                    }
                    else if (i == 1)
                    {
                        PetForm.instance.m_BossAddDamage[m_Number] += 5;
                    }
                    else if (i == 2)
                    {
                        PetForm.instance.m_BossAddDamage[m_Number] += 7;
                    }
                    else if (i == 3)
                    {
                        PetForm.instance.m_AtkBuff[m_Number] += 600;
                    }
                    else if (i == 4)
                    {
                        PetForm.instance.m_DDMGpasu += 5;
                    }
                    else if (i == 5)
                    {
                        PetForm.instance.m_addRWCoin[m_Number] += 20;
                    }
                    else if (i == 6)
                    {
                        PetForm.instance.m_AllAtkBuff[m_Number] += 30;
                    }
                }
                break;
            // Pet 7 totals: m_AtkBuff 200+1900 = 2100, m_AllAtkBuff 10+30 = 40, m_DMGpasu 0.4,
            // m_addCoin 15 and m_addRWCoin 20.
            case 7:
                for (int i = 0; i < petSkillCount; i++)
                {
                    if (i == 0)
                    {
                        PetForm.instance.m_AtkBuff[m_Number] += 200;
                    }
                    else if (i == 1)
                    {
                        PetForm.instance.m_AllAtkBuff[m_Number] += 10;
                    }
                    else if (i == 2)
                    {
                        PetForm.instance.m_DMGpasu[m_Number] += 0.4f;
                    }
                    else if (i == 3)
                    {
                        PetForm.instance.m_addCoin[m_Number] += 15;
                    }
                    else if (i == 4)
                    {
                        PetForm.instance.m_addRWCoin[m_Number] += 20;
                    }
                    else if (i == 5)
                    {
                        PetForm.instance.m_AtkBuff[m_Number] += 1900;
                    }
                    else if (i == 6)
                    {
                        PetForm.instance.m_AllAtkBuff[m_Number] += 30;
                    }
                }
                break;
            // Pet 8 totals: m_AtkBuff 150+5000+10000 = 15150, m_AllAtkBuff 30+25 = 55,
            // m_BossAddDamage 5 and m_CritDamage 5.
            case 8:
                for (int i = 0; i < petSkillCount; i++)
                {
                    if (i == 0)
                    {
                        PetForm.instance.m_AtkBuff[m_Number] += 150;
                    }
                    else if (i == 1)
                    {
                        PetForm.instance.m_BossAddDamage[m_Number] += 5;
                    }
                    else if (i == 2)
                    {
                        PetForm.instance.m_AllAtkBuff[m_Number] += 30;
                    }
                    else if (i == 3)
                    {
                        PetForm.instance.m_CritDamage[m_Number] += 5;
                    }
                    else if (i == 4)
                    {
                        PetForm.instance.m_AtkBuff[m_Number] += 5000;
                    }
                    else if (i == 5)
                    {
                        PetForm.instance.m_AllAtkBuff[m_Number] += 25;
                    }
                    else if (i == 6)
                    {
                        PetForm.instance.m_AtkBuff[m_Number] += 10000;
                    }
                }
                break;
            // Pet 9 gets m_AtkBuff only from its first skill (150). The rest give m_Critpasu 0.01,
            // m_BossAddDamage 5, m_addCoin 15, m_addRWCoin 20+25 = 45 and m_AllAtkBuff 15.
            case 9:
                for (int i = 0; i < petSkillCount; i++)
                {
                    if (i == 0)
                    {
                        PetForm.instance.m_AtkBuff[m_Number] += 150;
                    }
                    else if (i == 1)
                    {
                        PetForm.instance.m_Critpasu[m_Number] += 0.01f;
                    }
                    else if (i == 2)
                    {
                        PetForm.instance.m_BossAddDamage[m_Number] += 5;
                    }
                    else if (i == 3)
                    {
                        PetForm.instance.m_addCoin[m_Number] += 15;
                    }
                    else if (i == 4)
                    {
                        PetForm.instance.m_addRWCoin[m_Number] += 20;
                    }
                    else if (i == 5)
                    {
                        PetForm.instance.m_addRWCoin[m_Number] += 25;
                    }
                    else if (i == 6)
                    {
                        PetForm.instance.m_AllAtkBuff[m_Number] += 15;
                    }
                }
                break;

            // Pet 10 totals: m_AtkBuff 200+750+3800 = 4750, m_DMGpasu 0.4, m_addCoin 15,
            // m_Critpasu 0.01, and 5 on m_DDMGpasu.
            case 10:
                for (int i = 0; i < petSkillCount; i++)
                {
                    if (i == 0)
                    {
                        PetForm.instance.m_AtkBuff[m_Number] += 200;
                    }
                    else if (i == 1)
                    {
                        PetForm.instance.m_AtkBuff[m_Number] += 750;
                    }
                    else if (i == 2)
                    {
                        PetForm.instance.m_DDMGpasu += 5;
                    }
                    else if (i == 3)
                    {
                        PetForm.instance.m_DMGpasu[m_Number] += 0.4f;
                    }
                    else if (i == 4)
                    {
                        PetForm.instance.m_addCoin[m_Number] += 15;
                    }
                    else if (i == 5)
                    {
                        PetForm.instance.m_Critpasu[m_Number] += 0.01f;
                    }
                    else if (i == 6)
                    {
                        PetForm.instance.m_AtkBuff[m_Number] += 3800;
                    }
                }
                break;
            // Pet 11 totals: m_AtkBuff 250, m_AllAtkBuff 10, m_BossAddDamage 5, m_CritDamage 5,
            // m_DMGpasu 0.4, m_addCoin 20, and 5 on m_DDMGpasu.
            case 11:
                for (int i = 0; i < petSkillCount; i++)
                {
                    if (i == 0)
                    {
                        PetForm.instance.m_AtkBuff[m_Number] += 250;
                    }
                    else if (i == 1)
                    {
                        PetForm.instance.m_AllAtkBuff[m_Number] += 10;
                    }
                    else if (i == 2)
                    {
                        PetForm.instance.m_BossAddDamage[m_Number] += 5;
                    }
                    else if (i == 3)
                    {
                        PetForm.instance.m_CritDamage[m_Number] += 5;
                    }
                    else if (i == 4)
                    {
                        PetForm.instance.m_DMGpasu[m_Number] += 0.4f;
                    }
                    else if (i == 5)
                    {
                        PetForm.instance.m_DDMGpasu += 5;
                    }
                    else if (i == 6)
                    {
                        PetForm.instance.m_addCoin[m_Number] += 20;
                    }
                }
                break;
            // Pet 12 totals: m_AtkBuff 150+850+1500 = 2500, m_AllAtkBuff 20+30 = 50, m_CritDamage
            // 5, and 5 on m_DDMGpasu.
            case 12:
                for (int i = 0; i < petSkillCount; i++)
                {
                    if (i == 0)
                    {
                        PetForm.instance.m_AtkBuff[m_Number] += 150;
                    }
                    else if (i == 1)
                    {
                        PetForm.instance.m_AtkBuff[m_Number] += 850;
                    }
                    else if (i == 2)
                    {
                        PetForm.instance.m_DDMGpasu += 5;
                    }
                    else if (i == 3)
                    {
                        PetForm.instance.m_AllAtkBuff[m_Number] += 20;
                    }
                    else if (i == 4)
                    {
                        PetForm.instance.m_AllAtkBuff[m_Number] += 30;
                    }
                    else if (i == 5)
                    {
                        PetForm.instance.m_CritDamage[m_Number] += 5;
                    }
                    else if (i == 6)
                    {
                        PetForm.instance.m_AtkBuff[m_Number] += 1500;
                    }
                }
                break;
            // Pet 13 totals: m_AtkBuff 200+800+400 = 1400, m_addCoin 10+20 = 30, m_DMGpasu 0.4 and
            // m_CritDamage 10.
            case 13:
                for (int i = 0; i < petSkillCount; i++)
                {
                    if (i == 0)
                    {
                        PetForm.instance.m_AtkBuff[m_Number] += 200;
                    }
                    else if (i == 1)
                    {
                        PetForm.instance.m_AtkBuff[m_Number] += 800;
                    }
                    else if (i == 2)
                    {
                        PetForm.instance.m_DMGpasu[m_Number] += 0.4f;
                    }
                    else if (i == 3)
                    {
                        PetForm.instance.m_AtkBuff[m_Number] += 400;
                    }
                    else if (i == 4)
                    {
                        PetForm.instance.m_addCoin[m_Number] += 10;
                    }
                    else if (i == 5)
                    {
                        PetForm.instance.m_CritDamage[m_Number] += 10;
                    }
                    else if (i == 6)
                    {
                        PetForm.instance.m_addCoin[m_Number] += 20;
                    }

                }
                break;
            // Pet 14 totals: m_AtkBuff 300+300+10000 = 10600, m_AllAtkBuff 40, m_BossAddDamage 5,
            // m_Critpasu 0.02 and m_addRWCoin 20.
            case 14:
                for (int i = 0; i < petSkillCount; i++)
                {
                    if (i == 0)
                    {
                        PetForm.instance.m_AtkBuff[m_Number] += 300;
                    }
                    else if (i == 1)
                    {
                        PetForm.instance.m_AtkBuff[m_Number] += 300;
                    }
                    else if (i == 2)
                    {
                        PetForm.instance.m_AllAtkBuff[m_Number] += 40;
                    }
                    else if (i == 3)
                    {
                        PetForm.instance.m_BossAddDamage[m_Number] += 5;
                    }
                    else if (i == 4)
                    {
                        PetForm.instance.m_Critpasu[m_Number] += 0.02f;
                    }
                    else if (i == 5)
                    {
                        PetForm.instance.m_addRWCoin[m_Number] += 20;
                    }
                    else if (i == 6)
                    {
                        PetForm.instance.m_AtkBuff[m_Number] += 10000;
                    }

                }
                break;
            // Pet 15 totals: m_AtkBuff 350, m_addRWCoin 25, m_addCoin 20, m_BossAddDamage 5+7 = 12
            // and m_AllAtkBuff 15+20 = 35.
            case 15:
                for (int i = 0; i < petSkillCount; i++)
                {
                    if (i == 0)
                    {
                        PetForm.instance.m_AtkBuff[m_Number] += 350;
                    }
                    else if (i == 1)
                    {
                        PetForm.instance.m_addRWCoin[m_Number] += 25;
                    }
                    else if (i == 2)
                    {
                        PetForm.instance.m_addCoin[m_Number] += 20;
                    }
                    else if (i == 3)
                    {
                        PetForm.instance.m_BossAddDamage[m_Number] += 5;
                    }
                    else if (i == 4)
                    {
                        PetForm.instance.m_BossAddDamage[m_Number] += 7;
                    }
                    else if (i == 5)
                    {
                        PetForm.instance.m_AllAtkBuff[m_Number] += 15;
                    }
                    else if (i == 6)
                    {
                        PetForm.instance.m_AllAtkBuff[m_Number] += 20;
                    }
                }
                break;
            // Pet 16 totals: m_AtkBuff 150+900 = 1050, m_addCoin 10+10+25 = 45, m_CritDamage 10,
            // and 10 on m_DDMGpasu.
            case 16:
                for (int i = 0; i < petSkillCount; i++)
                {
                    if (i == 0)
                    {
                        PetForm.instance.m_AtkBuff[m_Number] += 150;
                    }
                    else if (i == 1)
                    {
                        PetForm.instance.m_AtkBuff[m_Number] += 900;
                    }
                    else if (i == 2)
                    {
                        PetForm.instance.m_addCoin[m_Number] += 10;
                    }
                    else if (i == 3)
                    {
                        PetForm.instance.m_addCoin[m_Number] += 10;
                    }
                    else if (i == 4)
                    {
                        PetForm.instance.m_DDMGpasu += 10;
                    }
                    else if (i == 5)
                    {
                        PetForm.instance.m_CritDamage[m_Number] += 10;
                    }
                    else if (i == 6)
                    {
                        PetForm.instance.m_addCoin[m_Number] += 25;
                    }
                }
                break;
            // Pet 17 totals: m_AtkBuff 400+500+450 = 1350, m_BossAddDamage 5, m_addRWCoin 20,
            // m_AllAtkBuff 15, and 5 on m_DDMGpasu.
            case 17:
                for (int i = 0; i < petSkillCount; i++)
                {
                    if (i == 0)
                    {
                        PetForm.instance.m_AtkBuff[m_Number] += 400;
                    }
                    else if (i == 1)
                    {
                        PetForm.instance.m_AtkBuff[m_Number] += 500;
                    }
                    else if (i == 2)
                    {
                        PetForm.instance.m_BossAddDamage[m_Number] += 5;
                    }
                    else if (i == 3)
                    {
                        PetForm.instance.m_AtkBuff[m_Number] += 450;
                    }
                    else if (i == 4)
                    {
                        PetForm.instance.m_DDMGpasu += 5;
                    }
                    else if (i == 5)
                    {
                        PetForm.instance.m_addRWCoin[m_Number] += 20;
                    }
                    else if (i == 6)
                    {
                        PetForm.instance.m_AllAtkBuff[m_Number] += 15;
                    }
                }
                break;
            // Pet 18 totals: m_AtkBuff 200+1000 = 1200, m_DMGpasu 0.5, m_AllAtkBuff 10+10 = 20,
            // m_addCoin 10, and 5 on m_DDMGpasu.
            case 18:
                for (int i = 0; i < petSkillCount; i++)
                {
                    if (i == 0)
                    {
                        PetForm.instance.m_AtkBuff[m_Number] += 200;
                    }
                    else if (i == 1)
                    {
                        PetForm.instance.m_AtkBuff[m_Number] += 1000;
                    }
                    else if (i == 2)
                    {
                        PetForm.instance.m_DMGpasu[m_Number] += 0.5f;
                    }
                    else if (i == 3)
                    {
                        PetForm.instance.m_DDMGpasu += 5;
                    }
                    else if (i == 4)
                    {
                        PetForm.instance.m_AllAtkBuff[m_Number] += 10;
                    }
                    else if (i == 5)
                    {
                        PetForm.instance.m_addCoin[m_Number] += 10;
                    }
                    else if (i == 6)
                    {
                        PetForm.instance.m_AllAtkBuff[m_Number] += 10;
                    }
                }
                break;
            // Pet 19 totals: m_AtkBuff 250+600+450 = 1300, m_CritDamage 20, m_DMGpasu 0.4,
            // m_addCoin 10, and 10 on m_DDMGpasu.
            case 19:
                for (int i = 0; i < petSkillCount; i++)
                {
                    if (i == 0)
                    {
                        PetForm.instance.m_AtkBuff[m_Number] += 250;
                    }
                    else if (i == 1)
                    {
                        PetForm.instance.m_AtkBuff[m_Number] += 600;
                    }
                    else if (i == 2)
                    {
                        PetForm.instance.m_CritDamage[m_Number] += 20;
                    }
                    else if (i == 3)
                    {
                        PetForm.instance.m_AtkBuff[m_Number] += 450;
                    }
                    else if (i == 4)
                    {
                        PetForm.instance.m_DMGpasu[m_Number] += 0.4f;
                    }
                    else if (i == 5)
                    {
                        PetForm.instance.m_DDMGpasu += 10;
                    }
                    else if (i == 6)
                    {
                        PetForm.instance.m_addCoin[m_Number] += 10;
                    }
                }
                break;
            // Pet 20 totals: m_AtkBuff 200+10000 = 10200, m_AllAtkBuff 30+10 = 40, m_Critpasu
            // 0.02, m_addRWCoin 20, and 5 on m_DDMGpasu.
            case 20:
                for (int i = 0; i < petSkillCount; i++)
                {
                    if (i == 0)
                    {
                        PetForm.instance.m_AtkBuff[m_Number] += 200;
                    }
                    else if (i == 1)
                    {
                        PetForm.instance.m_DDMGpasu += 5;
                    }
                    else if (i == 2)
                    {
                        PetForm.instance.m_AllAtkBuff[m_Number] += 30;
                    }
                    else if (i == 3)
                    {
                        PetForm.instance.m_Critpasu[m_Number] += 0.02f;
                    }
                    else if (i == 4)
                    {
                        PetForm.instance.m_AllAtkBuff[m_Number] += 10;
                    }
                    else if (i == 5)
                    {
                        PetForm.instance.m_addRWCoin[m_Number] += 20;
                    }
                    else if (i == 6)
                    {
                        PetForm.instance.m_AtkBuff[m_Number] += 10000;
                    }
                }
                break;
            // Pet 21 totals: m_AtkBuff 250+750+500 = 1500, m_AllAtkBuff 10+20+20 = 50 and
            // m_CritDamage 30.
            case 21:
                for (int i = 0; i < petSkillCount; i++)
                {
                    if (i == 0)
                    {
                        PetForm.instance.m_AtkBuff[m_Number] += 250;
                    }
                    else if (i == 1)
                    {
                        PetForm.instance.m_AtkBuff[m_Number] += 750;
                    }
                    else if (i == 2)
                    {
                        PetForm.instance.m_AllAtkBuff[m_Number] += 10;
                    }
                    else if (i == 3)
                    {
                        PetForm.instance.m_AtkBuff[m_Number] += 500;
                    }
                    else if (i == 4)
                    {
                        PetForm.instance.m_AllAtkBuff[m_Number] += 20;
                    }
                    else if (i == 5)
                    {
                        PetForm.instance.m_CritDamage[m_Number] += 30;
                    }
                    else if (i == 6)
                    {
                        PetForm.instance.m_AllAtkBuff[m_Number] += 20;
                    }
                }
                break;
            // Pet 22 totals: m_AtkBuff 200+800 = 1000, m_DMGpasu 0.4, m_CritDamage 20, m_Critpasu
            // 0.02, m_AllAtkBuff 15, and 10 on m_DDMGpasu.
            case 22:
                for (int i = 0; i < petSkillCount; i++)
                {
                    if (i == 0)
                    {
                        PetForm.instance.m_AtkBuff[m_Number] += 200;
                    }
                    else if (i == 1)
                    {
                        PetForm.instance.m_AtkBuff[m_Number] += 800;
                    }
                    else if (i == 2)
                    {
                        PetForm.instance.m_DMGpasu[m_Number] += 0.4f;
                    }
                    else if (i == 3)
                    {
                        PetForm.instance.m_CritDamage[m_Number] += 20;
                    }
                    else if (i == 4)
                    {
                        PetForm.instance.m_DDMGpasu += 10;
                    }
                    else if (i == 5)
                    {
                        PetForm.instance.m_Critpasu[m_Number] += 0.02f;
                    }
                    else if (i == 6)
                    {
                        PetForm.instance.m_AllAtkBuff[m_Number] += 15;
                    }
                }
                break;
            // Pet 23 totals: m_AtkBuff 200+500+1200+9000 = 10900, m_addCoin 15, m_addRWCoin 20 and
            // m_AllAtkBuff 15.
            case 23:
                for (int i = 0; i < petSkillCount; i++)
                {
                    if (i == 0)
                    {
                        PetForm.instance.m_AtkBuff[m_Number] += 200;
                    }
                    else if (i == 1)
                    {
                        PetForm.instance.m_AtkBuff[m_Number] += 500;
                    }
                    else if (i == 2)
                    {
                        PetForm.instance.m_AtkBuff[m_Number] += 1200;
                    }
                    else if (i == 3)
                    {
                        PetForm.instance.m_addCoin[m_Number] += 15;
                    }
                    else if (i == 4)
                    {
                        PetForm.instance.m_addRWCoin[m_Number] += 20;
                    }
                    else if (i == 5)
                    {
                        PetForm.instance.m_AtkBuff[m_Number] += 9000;
                    }
                    else if (i == 6)
                    {
                        PetForm.instance.m_AllAtkBuff[m_Number] += 15;
                    }
                }
                break;
            // Pet 24's first two skills add 220+5 = 225 to the shared m_DDMGpasu. Its m_AtkBuff
            // stays 0 until the seventh skill adds 15000. The others give m_DMGpasu 0.4,
            // m_AllAtkBuff 10, m_addCoin 15 and m_Critpasu 0.02.
            case 24:
                for (int i = 0; i < petSkillCount; i++)
                {
                    if (i == 0)
                    {
                        PetForm.instance.m_DDMGpasu += 220;
                    }
                    else if (i == 1)
                    {
                        PetForm.instance.m_DDMGpasu += 5;
                    }
                    else if (i == 2)
                    {
                        PetForm.instance.m_DMGpasu[m_Number] += 0.4f;
                    }
                    else if (i == 3)
                    {
                        PetForm.instance.m_AllAtkBuff[m_Number] += 10;
                    }
                    else if (i == 4)
                    {
                        PetForm.instance.m_addCoin[m_Number] += 15;
                    }
                    else if (i == 5)
                    {
                        PetForm.instance.m_Critpasu[m_Number] += 0.02f;
                    }
                    else if (i == 6)
                    {
                        PetForm.instance.m_AtkBuff[m_Number] += 15000;
                    }
                }
                break;
            // Pet 25 totals: m_AtkBuff 350+650 = 1000, m_DMGpasu 0.4, m_BossAddDamage 5+5 = 10,
            // m_AllAtkBuff 10 and m_addCoin 12.
            case 25:
                for (int i = 0; i < petSkillCount; i++)
                {
                    if (i == 0)
                    {
                        PetForm.instance.m_AtkBuff[m_Number] += 350;
                    }
                    else if (i == 1)
                    {
                        PetForm.instance.m_AtkBuff[m_Number] += 650;
                    }
                    else if (i == 2)
                    {
                        PetForm.instance.m_DMGpasu[m_Number] += 0.4f;
                    }
                    else if (i == 3)
                    {
                        PetForm.instance.m_BossAddDamage[m_Number] += 5;
                    }
                    else if (i == 4)
                    {
                        PetForm.instance.m_AllAtkBuff[m_Number] += 10;
                    }
                    else if (i == 5)
                    {
                        PetForm.instance.m_BossAddDamage[m_Number] += 5;
                    }
                    else if (i == 6)
                    {
                        PetForm.instance.m_addCoin[m_Number] += 12;
                    }
                }
                break;
            // Pet 26 totals: m_AtkBuff 300+700 = 1000, m_AllAtkBuff 10, m_BossAddDamage 10,
            // m_Critpasu 0.02, m_CritDamage 30 and m_addRWCoin 20.
            case 26:
                for (int i = 0; i < petSkillCount; i++)
                {
                    if (i == 0)
                    {
                        PetForm.instance.m_AtkBuff[m_Number] += 300;
                    }
                    else if (i == 1)
                    {
                        PetForm.instance.m_AtkBuff[m_Number] += 700;
                    }
                    else if (i == 2)
                    {
                        PetForm.instance.m_AllAtkBuff[m_Number] += 10;
                    }
                    else if (i == 3)
                    {
                        PetForm.instance.m_BossAddDamage[m_Number] += 10;
                    }
                    else if (i == 4)
                    {
                        PetForm.instance.m_Critpasu[m_Number] += 0.02f;
                    }
                    else if (i == 5)
                    {
                        PetForm.instance.m_CritDamage[m_Number] += 30;
                    }
                    else if (i == 6)
                    {
                        PetForm.instance.m_addRWCoin[m_Number] += 20;
                    }
                }
                break;
            // Pet 27 totals: m_AtkBuff 350+400+600 = 1350, m_AllAtkBuff 1+15 = 16, m_CritDamage 20
            // and m_Critpasu 0.03.
            case 27:
                for (int i = 0; i < petSkillCount; i++)
                {
                    if (i == 0)
                    {
                        PetForm.instance.m_AtkBuff[m_Number] += 350;
                    }
                    else if (i == 1)
                    {
                        PetForm.instance.m_AllAtkBuff[m_Number] += 1;
                    }
                    else if (i == 2)
                    {
                        PetForm.instance.m_AtkBuff[m_Number] += 400;
                    }
                    else if (i == 3)
                    {
                        PetForm.instance.m_AtkBuff[m_Number] += 600;
                    }
                    else if (i == 4)
                    {
                        PetForm.instance.m_CritDamage[m_Number] += 20;
                    }
                    else if (i == 5)
                    {
                        PetForm.instance.m_Critpasu[m_Number] += 0.03f;
                    }
                    else if (i == 6)
                    {
                        PetForm.instance.m_AllAtkBuff[m_Number] += 15;
                    }
                }
                break;
            // Pet 28 totals: m_AtkBuff 330+550 = 880, m_addCoin 10+20+30 = 60, m_AllAtkBuff 10,
            // and 10 on m_DDMGpasu.
            case 28:
                for (int i = 0; i < petSkillCount; i++)
                {
                    if (i == 0)
                    {
                        PetForm.instance.m_AtkBuff[m_Number] += 330;
                    }
                    else if (i == 1)
                    {
                        PetForm.instance.m_AtkBuff[m_Number] += 550;
                    }
                    else if (i == 2)
                    {
                        PetForm.instance.m_addCoin[m_Number] += 10;
                    }
                    else if (i == 3)
                    {
                        PetForm.instance.m_DDMGpasu += 10;
                    }
                    else if (i == 4)
                    {
                        PetForm.instance.m_addCoin[m_Number] += 20;
                    }
                    else if (i == 5)
                    {
                        PetForm.instance.m_AllAtkBuff[m_Number] += 10;
                    }
                    else if (i == 6)
                    {
                        PetForm.instance.m_addCoin[m_Number] += 30;
                    }
                }
                break;
            // Pet 29 totals: m_AtkBuff 1000, m_DMGpasu 0.4, m_addCoin 20, m_AllAtkBuff 10+20+30 =
            // 60, and 10 on m_DDMGpasu.
            case 29:
                for (int i = 0; i < petSkillCount; i++)
                {
                    if (i == 0)
                    {
                        PetForm.instance.m_AtkBuff[m_Number] += 1000;
                    }
                    else if (i == 1)
                    {
                        PetForm.instance.m_DDMGpasu += 10;
                    }
                    else if (i == 2)
                    {
                        PetForm.instance.m_DMGpasu[m_Number] += 0.4f;
                    }
                    else if (i == 3)
                    {
                        PetForm.instance.m_addCoin[m_Number] += 20;
                    }
                    else if (i == 4)
                    {
                        PetForm.instance.m_AllAtkBuff[m_Number] += 10;
                    }
                    else if (i == 5)
                    {
                        PetForm.instance.m_AllAtkBuff[m_Number] += 20;
                    }
                    else if (i == 6)
                    {
                        PetForm.instance.m_AllAtkBuff[m_Number] += 30;
                    }
                }
                break;
            // Pet 30 totals: m_AtkBuff 900+2000 = 2900, m_Critpasu 0.01, m_addRWCoin 25,
            // m_AllAtkBuff 10, m_addCoin 15, and 60 on m_DDMGpasu.
            case 30:
                for (int i = 0; i < petSkillCount; i++)
                {
                    if (i == 0)
                    {
                        PetForm.instance.m_AtkBuff[m_Number] += 900;
                    }
                    else if (i == 1)
                    {
                        PetForm.instance.m_AtkBuff[m_Number] += 2000;
                    }
                    else if (i == 2)
                    {
                        PetForm.instance.m_Critpasu[m_Number] += 0.01f;
                    }
                    else if (i == 3)
                    {
                        PetForm.instance.m_DDMGpasu += 60;
                    }
                    else if (i == 4)
                    {
                        PetForm.instance.m_addRWCoin[m_Number] += 25;
                    }
                    else if (i == 5)
                    {
                        PetForm.instance.m_AllAtkBuff[m_Number] += 10;
                    }
                    else if (i == 6)
                    {
                        PetForm.instance.m_addCoin[m_Number] += 15;
                    }
                }
                break;
            // Pet 31 totals: m_AtkBuff 40+20 = 60, m_addCoin 25, m_Critpasu 0.02, m_AllAtkBuff 30,
            // m_BossAddDamage 10, and 60 on m_DDMGpasu.
            case 31:
                for (int i = 0; i < petSkillCount; i++)
                {
                    if (i == 0)
                    {
                        PetForm.instance.m_AtkBuff[m_Number] += 40;
                    }
                    else if (i == 1)
                    {
                        PetForm.instance.m_AtkBuff[m_Number] += 20;
                    }
                    else if (i == 2)
                    {
                        PetForm.instance.m_addCoin[m_Number] += 25;
                    }
                    else if (i == 3)
                    {
                        PetForm.instance.m_DDMGpasu += 60;
                    }
                    else if (i == 4)
                    {
                        PetForm.instance.m_Critpasu[m_Number] += 0.02f;
                    }
                    else if (i == 5)
                    {
                        PetForm.instance.m_AllAtkBuff[m_Number] += 30;
                    }
                    else if (i == 6)
                    {
                        PetForm.instance.m_BossAddDamage[m_Number] += 10;
                    }
                }
                break;
            // Pet 32 totals: m_AtkBuff 2000, m_DMGpasu 0.1, m_addCoin 25, m_AllAtkBuff 20+30+40 =
            // 90, and 20 on m_DDMGpasu.
            case 32:
                for (int i = 0; i < petSkillCount; i++)
                {
                    if (i == 0)
                    {
                        PetForm.instance.m_AtkBuff[m_Number] += 2000;
                    }
                    else if (i == 1)
                    {
                        PetForm.instance.m_DDMGpasu += 20;
                    }
                    else if (i == 2)
                    {
                        PetForm.instance.m_DMGpasu[m_Number] += 0.1f;
                    }
                    else if (i == 3)
                    {
                        PetForm.instance.m_addCoin[m_Number] += 25;
                    }
                    else if (i == 4)
                    {
                        PetForm.instance.m_AllAtkBuff[m_Number] += 20;
                    }
                    else if (i == 5)
                    {
                        PetForm.instance.m_AllAtkBuff[m_Number] += 30;
                    }
                    else if (i == 6)
                    {
                        PetForm.instance.m_AllAtkBuff[m_Number] += 40;
                    }
                }
                break;
        }
    }
}
