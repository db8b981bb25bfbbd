/*
 * Shows the weekly boss result panel and the player's CP after a fight, and lets the player buy
 * more CP with gems. OpenUI reads the server JSON and sets the title, damage and remaining-HP
 * text. It shows either a TransCrystal count or an equipment icon, crediting that reward locally,
 * then fills in the CP labels, saves, and starts the bar and level-up animations. TipBuyCPItem
 * opens a gem-cost confirmation. A confirmed, affordable purchase buys the cpup item first; on
 * success it sends a weekly boss cpup query, whose response updates the CP fields and deducts the
 * gems locally.
 */
using UnityEngine;
using System.Collections;

public class WeekBossChallengeResults : MonoBehaviour
{
    public UILabel m_TitleTxt;
    public UILabel m_TotalDMGTxt;
    public UILabel m_WBLeftHPTxt;

    public GameObject m_EquipmentItem;
    public UITexture m_EquipmentIcon;
    public UISprite m_EquipmentForm;

    public GameObject m_TCItem;
    public UILabel m_TCItemCount;

    public UILabel m_CPLvTxt;
    public UILabel m_CPValueTxt;
    public UIProgressBar m_CPExp;
    public UISprite m_CPLvUP;

    public GameObject m_ContinueBtn;
    public GameObject m_BackBtn;

    public int m_CP;
    private int m_CPMax;

    public int m_UseCP;

    /// <summary>
    /// Rise speed of the level-up marker, in local units per second.
    /// </summary>
    private float Speed = 80;


    private void Start()
    {
        // Continue and Back call the game controller's weekly boss enter and exit handlers
        // directly.
        UIEventListener.Get(m_ContinueBtn).onClick = PxTapGameControl.instance.OnKeepEnterWeekClick;
        UIEventListener.Get(m_BackBtn).onClick = PxTapGameControl.instance.OnExitWeekClick;
    }
    public void OpenUI(SimpleJSON.JSONClass i_Json, double i_TotalDMG, string i_WBName, double i_WBLeftHP, double i_WBHPMax, int i_CPMax ,int i_UseCP)
    {
        // A reward counts as present only when reward[0] has a type and a positive qty; the same
        // test is repeated below for the item widgets and the effects.
        if (i_Json["reward"][0]["type"] == null || i_Json["reward"][0]["qty"].AsInt <= 0)
        {
            m_TitleTxt.text = TextLocalization.Language.text("cohtap823");
        }
        else
        {
            m_TitleTxt.text = TextLocalization.Language.text("cohtap822");
        }


        // The localized templates contain [dmg] and [hp] placeholders, which are replaced with
        // ACValue-formatted numbers; hp becomes "left / max".
        m_TotalDMGTxt.text = TextLocalization.Language.text("cohtap816").Replace("[dmg]", ACValue.instance.SetString(i_TotalDMG));
        m_WBLeftHPTxt.text = TextLocalization.Language.text("cohtap817").Replace("[hp]", ACValue.instance.SetString(i_WBLeftHP) + " / " +ACValue.instance.SetString(i_WBHPMax));





        if (i_Json["reward"][0]["type"] == null || i_Json["reward"][0]["qty"].AsInt <= 0)
        {
            m_EquipmentItem.SetActive(false);
            m_TCItem.SetActive(false);
        }
        else
        {
            if (i_Json["reward"][0]["type"].AsInt == 0)  //如果拿到TC
            {
                DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("WABossWin");

                m_EquipmentItem.SetActive(false);
                m_TCItem.SetActive(true);
                m_TCItemCount.text = "x" + i_Json["reward"][0]["qty"];
                // The qty is credited locally as TransCrystal.
                PXSave.earnCurrency(InGameCurrency.TransCrystal, i_Json["reward"][0]["qty"].AsInt);
            }
            else  //如果拿到裝備
            {
                DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("WABossWin");

                m_EquipmentItem.SetActive(true);
                m_TCItem.SetActive(false);

                // The result id names both the icon texture (see SetItemIconName) and the
                // equipment added to the inventory; the frame comes from the boss name.
                m_EquipmentIcon.mainTexture = SetItemIconName(i_Json["reward"][0]["result"]);
                m_EquipmentForm.spriteName = SetItemFormName(i_WBName);

                SoulEquipmentForm.AddSolEm(i_Json["reward"][0]["result"], 1, false);
            }
        }

       

        // CP values come from cpInfo; the level label shows cpmax and the value label shows cp /
        // cpmax.
        m_CP = i_Json["cpInfo"]["cp"].AsInt;
        m_CPMax = i_Json["cpInfo"]["cpmax"].AsInt;
        m_UseCP = i_UseCP;

        m_CPLvTxt.text = "Lv." + i_Json["cpInfo"]["cpmax"];
        m_CPValueTxt.text = i_Json["cpInfo"]["cp"] + " / " + i_Json["cpInfo"]["cpmax"];
        // The bar starts empty so that ExpUp can animate it.
        m_CPExp.value = 0;

        // The object is activated before the coroutines below, because Unity cannot start a
        // coroutine on an inactive object.
        gameObject.SetActive(true);

        //存檔
        PXSave.save(true);

        // At 10 or more max CP the bar fills up, as in the lobby; otherwise to cpxp / cpnext.
        StartCoroutine(ExpUp(m_CPMax >= 10 ? 1 : i_Json["cpInfo"]["cpxp"].AsFloat / i_Json["cpInfo"]["cpnext"].AsFloat));

        //升級
        if(m_CPMax > i_CPMax)
        {
            // i_CPMax is the max CP from before the fight. CPLvUpAnimation loops forever and is
            // not stopped here; it ends when the object is disabled.
            m_CPLvUP.enabled = true;
            StartCoroutine(CPLvUpAnimation());
        }
        else
        {
            m_CPLvUP.enabled = false;

        }

        //Gfx
        GFX mgfx;
        // The effects repeat the reward test: type 0 gets the BuyItem effect, type 1 gets the
        // equipment effect, and any other type gets none.
        if (i_Json["reward"][0]["type"] == null || i_Json["reward"][0]["qty"].AsInt <= 0)
        {
        }
        else
        {
            if (i_Json["reward"][0]["type"].AsInt == 0)  //如果拿到TC
            {
                DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Get");

                // Effects are taken from ObjectPool by name and placed on the reward widget that
                // is shown.
                mgfx = ObjectPool.instance.GetObj<GFX>("BuyItem");
                mgfx.Setup(m_TCItem.transform.position);
            }
            else if (i_Json["reward"][0]["type"].AsInt == 1)
            {
                DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Get");

                mgfx = ObjectPool.instance.GetObj<GFX>("EMEranA");
                mgfx.Setup(m_EquipmentItem.transform.position);
            }
        }
    }

    IEnumerator CPLvUpAnimation()
    {
        float _y = 0;

        // Each cycle moves the marker up from y=-44 at Speed per second and snaps back when it
        // reaches 0, so at Speed 80 a cycle takes about 44/80 = 0.55 seconds.
        while (true)
        {
            if (_y >= 0)
            {
                _y = -44;
                m_CPLvUP.transform.localPosition = new Vector3(-60, -44, 0);
            }
            else
            {
                _y += Time.deltaTime * Speed;
                m_CPLvUP.transform.localPosition = new Vector3(-60, Mathf.Min(0, _y), 0);
            }
            yield return new WaitForFixedUpdate();
        }
    }

    IEnumerator ExpUp(float v)
    {
        float _expv = 0;

        // The bar fills at 0.2 per second, so a full bar takes about 5 seconds; the final
        // assignment pins the exact target because the last step can overshoot.
        while (_expv < v)
        {
            _expv += 0.2f *Time.deltaTime;
            m_CPExp.value = _expv;
            yield return new WaitForFixedUpdate();
        }

        m_CPExp.value = v;
    }

    public void Close()
    {
        gameObject.SetActive(false);  
    }

    public void TipBuyCPItem()
    {
        // The prompt quotes the current max CP and the gem price taken from the weekly boss UI.
        ConfirmationWindow.Create(
            TextLocalization.Language.text("cohtap809").Replace("[CP]", m_CPMax.ToString()),
            new ItemCost(InGameCurrency.gem, PxTapGameControl.instance.m_WeekBossUI.m_PayGem),
            CheckBuyCPItem);
    }

    void CheckBuyCPItem(bool value)
    {
        if (!value)
            return;
        // Affordability is checked locally before any server call; the gems are only deducted
        // later, in OnBuyCP.
        if (!PXSave.canAfford(new ItemCost(InGameCurrency.gem, PxTapGameControl.instance.m_WeekBossUI.m_PayGem)))
        {
            TextEffect.Notice(TextLocalization.Language.text("cannotAffordGem"));
            return;
        }
        Loading.WaitShow ();
		ZallaDexLogin.GameServer.itemQuery ( new ZallaDexLogin.ItemQuery(ZallaDexLogin.ItemAction.buy,"cpup",1), OnBuyCPItem );
	}
	void OnBuyCPItem(string err, string message){
		if(null != err){
			Loading.Hide ();
			TextEffect.Notice(TextLocalization.Language.text("reportFail"));
			return;
		}
        // The item purchase has succeeded, so a second request applies the CP increase; the
        // loading overlay stays up until OnBuyCP hides it.
        ZallaDexLogin.GameServer.weeklyBossQuery(new ZallaDexLogin.WeeklyBossQuery(ZallaDexLogin.WeeklyBossAction.cpup, null, 1), OnBuyCP);
	}
	void OnBuyCP(string err, string message){
		Loading.Hide ();
		if(null != err){
			TextEffect.Notice(TextLocalization.Language.text("reportFail"));
		}
		else{
			// Gems are deducted locally only when the server returns a message. cpInfo is parsed
			// again from info, and the bar is set directly without animation.
			if(null != message)
			{
                PXSave.pay(new ItemCost(InGameCurrency.gem, PxTapGameControl.instance.m_WeekBossUI.m_PayGem));
                SimpleJSON.JSONClass json = (SimpleJSON.JSONClass)SimpleJSON.JSONNode.Parse(message);
				SimpleJSON.JSONClass info = (SimpleJSON.JSONClass)SimpleJSON.JSONNode.Parse(json["info"]["cpInfo"].ToString());
				m_CP = info["cp"].AsInt;
                m_CPMax= info["cpmax"].AsInt;
				m_CPExp.value = m_CPMax >= 10 ? 1 : info["cpxp"].AsFloat / info["cpnext"].AsFloat;
                NguiUtil.SetText(m_CPLvTxt, "Lv." + m_CPMax);
                m_CPValueTxt.text = m_CP + " / " + m_CPMax;
            }
        }

    }

    public Texture SetItemIconName(string i_name)
    {
        // SOL is swapped for SP and the first five characters are kept, e.g. SOLA1xyz becomes
        // SPA1x; a name shorter than five characters after the swap throws.
        i_name = i_name.Replace("SOL", "SP").Substring(0, 5);

        Texture texture = Resources.Load<Texture2D>("SVN_Art_PNG/" + i_name);

        // Returns null when no texture exists at that Resources path.
        if (texture != null)
        {
            return texture;
        }
        else
        {
            return null;
        }
    }

    public string SetItemFormName(string i_name)
    {
        // The sixth character of the boss name is parsed as a digit and lowered by one, e.g. 3
        // gives 2 and Level2. Digit 1 maps to Level1, 2 or 3 to Level2, and anything else to
        // Level3; a non-digit throws.
        int _level = int.Parse(i_name.Substring(5, 1)) - 1;

        switch (_level)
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
}
