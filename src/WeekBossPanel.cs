/*
 * Runs a panel for six weekly bosses. Enabling it asks the game server for CP and boss data, but
 * only once the localized start date has passed. OnCheckServerWB stores that data and fills the CP
 * widgets. It then works out the next weekly reset and either tops up or renews each tier's HP
 * items through chained use-then-buy item queries, whose callbacks redraw the matching boss row.
 * Each frame, Update picks the selected boss from the scroll view's clip offset, and m_SelectBoss
 * is then read by the countdown coroutine and by ResetBossHP. The CP buttons set the damage
 * multiple, and buying CP goes from a confirmation to an item buy to a server CP upgrade.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using UnityEngine;
using SimpleJSON;
using GameSecurity;

/// <summary>
/// m_WBBossDate must hold at least six entries, because the response handler and the refresh
/// callbacks index rows 0 to 5 directly, in the same order as the wbInfo array.
/// </summary>
public class WeekBossPanel : MonoBehaviour
{
	/// <summary>
	/// Holds one boss row: its widgets, the boss name taken from the server, and the current HP
	/// read from the item list. Because it is a struct, the code always assigns through
	/// m_WBBossDate[i], so each change lands in the array element and not in a copy.
	/// </summary>
	[Serializable]
	public struct WBBossDate
	{
		public UILabel Name;
		public UITexture BossIcon;
		public UILabel HPValue;
		public UISprite HPBar;
		/// <summary>
		/// Used as the key for GetWeekBossHP, which needs a digit at index 5, so the name must be
		/// at least six characters long.
		/// </summary>
		public string BossName;
		/// <summary>
		/// Current HP, read from the item count of the tier that the name's digit selects; the
		/// maximum HP is read from wbInfo each time it is shown.
		/// </summary>
		public double BossHP;
		
	}	

	#region Panel
	/// <summary>
	/// Base damage, replaced on each server check by the larger of 50 and the saved MaxLevel. The
	/// attack label shows this value times the CP multiple.
	/// </summary>
	public safeDouble m_DMG = 50;
	/// <summary>
	/// Multiple chosen through GetDmgMultiple from m_UseCP; it is reset to 1 whenever server data
	/// arrives.
	/// </summary>
	public safeInt 	m_DmgMultiple = 1;
	/// <summary>
	/// Filled from cpInfo "lt" and only used to fill the [time] placeholder of the challenge-time
	/// label.
	/// </summary>
	public safeFloat m_ChallengeBossTime = 30f;
	/// <summary>
	/// Current CP from the server; when it reaches m_CPMax, the cooldown label is hidden and the
	/// add-CP button does nothing.
	/// </summary>
	public safeInt 	m_CP = 1;
	/// <summary>
	/// CP capacity, which also serves as the CP level. Below 3 it locks the 3-CP button, below 5 it
	/// locks the 5-CP button, and from 10 on the experience bar is drawn full.
	/// </summary>
	public safeInt 	m_CPMax = 1;
	/// <summary>
	/// Gem price for one CP upgrade, taken from the exchange-rate entry whose target is "cpup". If
	/// no entry matches, the previous value stays.
	/// </summary>
	public safeInt	m_PayGem = 0;

	public UILabel	m_CPLv;
	public UILabel	m_CPValue;
	public UILabel	m_CPCd;
	public UIProgressBar	m_CPExpbar;
	public GameObject	m_AddCPValue;
	public GameObject	m_UseCP1Btn;
	public GameObject	m_UseCP3Btn;
	public GameObject	m_UseCP5Btn;
	public UISprite		m_LockUseCP3Btn;
	public UISprite		m_LockUseCP5Btn;

	public UILabel		m_WBUptateTime;
	public UILabel		m_WBChallengeTimeLeft;
	public UISprite		m_WBLevel;
	public UITexture	m_WBItemEquipmentIcon;
	public UISprite		m_WBItemEquipmentForm;
	public UILabel		m_WBItemTcCount;
	public UILabel		m_WBAttack;
	public UILabel		m_WBChallengeTime;
	public WBBossDate[] m_WBBossDate;
	public GameObject	m_Panel;
	public GameObject	m_AttackTip;
	public UIPanel		m_BossScrollView;
	public UILabel		m_PanelName;

	/// <summary>
	/// CP count the player chose to spend: 1, 3 or 5, set by the three CP buttons.
	/// </summary>
	public int 			m_UseCP;
	/// <summary>
	/// Selected boss index from 0 to 5, written by Update from the scroll position. WBChallengeTime
	/// and ResetBossHP read it.
	/// </summary>
	public int			m_SelectBoss;
	/// <summary>
	/// Stays null until the first successful server check, and Update does nothing until then.
	/// </summary>
	public JSONClass	m_WBInfoJSON;
	#endregion

	/// <summary>
	/// Assigns the click handlers with "=", so each one replaces any handler set before on the same
	/// listener.
	/// </summary>
	void Start ()
	{
		#region Panel
		UIEventListener.Get( m_UseCP1Btn ).onClick 			= OnUseCP1;
		UIEventListener.Get( m_UseCP3Btn ).onClick 			= OnUseCP3;
		UIEventListener.Get( m_UseCP5Btn ).onClick 			= OnUseCP5;
		UIEventListener.Get( m_AddCPValue ).onClick			= OnAddCPvalue;
		UIEventListener.Get( m_AttackTip ).onClick			= OnAttackTip;
		#endregion
	}

	void Update(){
		#region Panel Moveing Check
		// Guard so the frame loop does not index wbInfo before the server reply has been parsed.
		if(m_WBInfoJSON == null){
			return;
		}
		// Clip offset bands are 700 units wide after a first band below 350; for example, an
		// offset of 1400 falls in [1050, 1750) and selects boss 2. Anything at or above 3150
		// selects boss 5. The labels and reward texture are reassigned on every frame, not only
		// when the band changes.
		if(m_BossScrollView.clipOffset.x < 350f){
			m_SelectBoss = 0;
			m_WBLevel.spriteName = "N";
			// Rewards come from the wbInfo entry with the same index as the selected boss:
			// reward02qty fills the count text and reward01result picks the icon.
			m_WBItemTcCount.text = "x" + m_WBInfoJSON["wbInfo"][0]["reward02qty"];
			m_WBItemEquipmentIcon.mainTexture = SetItemIconName(m_WBInfoJSON["wbInfo"][0]["reward01result"]);
			m_WBItemEquipmentForm.spriteName = "Level1";
		}else if(m_BossScrollView.clipOffset.x >= 350f && m_BossScrollView.clipOffset.x < 1050f){
			m_SelectBoss = 1;
			m_WBLevel.spriteName = "R";
			m_WBItemTcCount.text = "x" + m_WBInfoJSON["wbInfo"][1]["reward02qty"];
			m_WBItemEquipmentIcon.mainTexture = SetItemIconName(m_WBInfoJSON["wbInfo"][1]["reward01result"]);
			m_WBItemEquipmentForm.spriteName = "Level2";
		}else if(m_BossScrollView.clipOffset.x >= 1050f && m_BossScrollView.clipOffset.x < 1750f){
			m_SelectBoss = 2;
			m_WBLevel.spriteName = "SR";
			m_WBItemTcCount.text = "x" + m_WBInfoJSON["wbInfo"][2]["reward02qty"];
			m_WBItemEquipmentIcon.mainTexture = SetItemIconName(m_WBInfoJSON["wbInfo"][2]["reward01result"]);
			m_WBItemEquipmentForm.spriteName = "Level2";
		}else if(m_BossScrollView.clipOffset.x >= 1750f && m_BossScrollView.clipOffset.x < 2450f){
			m_SelectBoss = 3;
			m_WBLevel.spriteName = "SSR";
			m_WBItemTcCount.text = "x" + m_WBInfoJSON["wbInfo"][3]["reward02qty"];
			m_WBItemEquipmentIcon.mainTexture = SetItemIconName(m_WBInfoJSON["wbInfo"][3]["reward01result"]);
			m_WBItemEquipmentForm.spriteName = "Level3";
		}else if(m_BossScrollView.clipOffset.x >= 2450f && m_BossScrollView.clipOffset.x < 3150f){
			m_SelectBoss = 4;
			m_WBLevel.spriteName = "UR";
			m_WBItemTcCount.text = "x" + m_WBInfoJSON["wbInfo"][4]["reward02qty"];
			m_WBItemEquipmentIcon.mainTexture = SetItemIconName(m_WBInfoJSON["wbInfo"][4]["reward01result"]);
			m_WBItemEquipmentForm.spriteName = "Level3";
		}else{
			m_SelectBoss = 5;
			m_WBLevel.spriteName = "LG";
			m_WBItemTcCount.text = "x" + m_WBInfoJSON["wbInfo"][5]["reward02qty"];
			m_WBItemEquipmentIcon.mainTexture = SetItemIconName(m_WBInfoJSON["wbInfo"][5]["reward01result"]);
			m_WBItemEquipmentForm.spriteName = "Level3";
		}
		#endregion
	}

	/// <summary>
	/// The panel title is set on every enable. The panel body stays hidden until OnCheckServerWB
	/// shows it, and OnDisable hides it again.
	/// </summary>
	void OnEnable ()
	{
		m_PanelName.text = TextLocalization.Language.text("weekboss");
		// Convert.ToDateTime throws a FormatException if the localized start date cannot be
		// parsed. Before that date, only a notice is shown and no request is made.
		if(Convert.ToDateTime(TextLocalization.Language.text("newSysStartDate")) < ZallaDexLogin.GameServer.ServerTime){
			// The wait indicator stays up until OnCheckServerWB hides it, either on error or at
			// the end of a successful parse.
			Loading.WaitShow();
			ZallaDexLogin.GameServer.weeklyBossQuery(new ZallaDexLogin.WeeklyBossQuery(
				ZallaDexLogin.WeeklyBossAction.wbcpCheck,null,1),
				OnCheckServerWB);
		}else{
			TextEffect.Notice(TextLocalization.Language.text("cohtap815"));
		}
	}

	/// <summary>
	/// Handles the CP check reply. It fills CP and boss data, decides whether a new week has
	/// started, starts the two countdown coroutines and saves.
	/// </summary>
	private void OnCheckServerWB(string err,string message){
		if(err != null){
			TextEffect.Notice(TextLocalization.Language.text("reportFail"));
			Loading.Hide();
		}else if(message != null){
			JSONClass info = (JSONClass)JSONClass.Parse(message);
			// cpInfo is parsed again from its own JSON text, so that it can be cast to JSONClass
			// and used apart from the full reply.
			JSONClass cpInfo = (JSONClass)JSONClass.Parse(info["info"]["cpInfo"].ToString());	
			m_WBInfoJSON	 	=	(JSONClass)JSONClass.Parse(info["info"].ToString());
			m_CP				=	cpInfo["cp"].AsInt;
			m_CPMax				=	cpInfo["cpmax"].AsInt;
			// Example: with MaxLevel 30 the damage is 50, and with MaxLevel 120 it is 120.
			m_DMG				=	Math.Max(50,(int)PXSave.instance.MaxLevel);
			m_DmgMultiple 		=	1;
			m_ChallengeBossTime	=	cpInfo["lt"].AsFloat;
			m_UseCP 			=	1;

			// Scans every exchange rate, so if more than one entry targets "cpup", the last one
			// wins.
			for(int i = 0;i < ZallaDexLogin.GameServer.ExchangeRate.Length;i++){
				if(ZallaDexLogin.GameServer.ExchangeRate[i].to == "cpup")
					m_PayGem		=	ZallaDexLogin.GameServer.ExchangeRate[i].pay;
			}


			// Resets the buttons to the 1-CP choice, matching m_UseCP = 1 set above.
			m_UseCP1Btn.GetComponent<UISprite>().spriteName 	= "da1b";
			m_UseCP3Btn.GetComponent<UISprite>().spriteName 	= "da1c";
			m_UseCP5Btn.GetComponent<UISprite>().spriteName 	= "da1c";

			// Example: cpxp 30 and cpnext 120 give 0.25. At cpmax 10 or more, the bar is set to 1
			// without dividing.
			m_CPExpbar.value = m_CPMax >= 10? 1:cpInfo["cpxp"].AsFloat / cpInfo["cpnext"].AsFloat;
			NguiUtil.SetText(m_CPLv, "Lv." + m_CPMax);
			NguiUtil.SetText(m_CPValue, m_CP +" / "+ m_CPMax);
			m_WBChallengeTime.text	= TextLocalization.Language.text("cohtap810").Replace("[time]", m_ChallengeBossTime.ToString());
			m_WBAttack.text = TextLocalization.Language.text("cohtap811").Replace("[atk]",ACValue.instance.SetString(m_DMG * GetDmgMultiple(m_UseCP)));

			// CP capacity 1 to 2 greys out and locks both buttons, 3 to 4 only the 5-CP button,
			// and 5 or more unlocks both. OnUseCP3 and OnUseCP5 repeat the same limits when
			// clicked.
			if(m_CPMax < 3){
				NguiUtil.SetColor(m_UseCP3Btn.GetComponent<UISprite>(),new Color(0.5f,0.5f,0.5f));
				m_LockUseCP3Btn.SetActive(true);
				NguiUtil.SetColor(m_UseCP5Btn.GetComponent<UISprite>(),new Color(0.5f,0.5f,0.5f));
				m_LockUseCP5Btn.SetActive(true);
			}else if(m_CPMax < 5 && m_CPMax >= 3){
				NguiUtil.SetColor(m_UseCP3Btn.GetComponent<UISprite>(),new Color(1f,1f,1f));
				m_LockUseCP3Btn.SetActive(false);
				NguiUtil.SetColor(m_UseCP5Btn.GetComponent<UISprite>(),new Color(0.5f,0.5f,0.5f));
				m_LockUseCP5Btn.SetActive(true);
			}else{
				NguiUtil.SetColor(m_UseCP3Btn.GetComponent<UISprite>(),new Color(1f,1f,1f));
				m_LockUseCP3Btn.SetActive(false);
				NguiUtil.SetColor(m_UseCP5Btn.GetComponent<UISprite>(),new Color(1f,1f,1f));
				m_LockUseCP5Btn.SetActive(false);
			}

			// Starts from the localized start date and steps forward a week at a time until it is
			// no longer before server time. The result is the first weekly boundary at or after
			// now. For example, with server time 10 days after the start date, the loop stops at
			// 14 days.
			DateTime _ServerUpdateTime = Convert.ToDateTime(TextLocalization.Language.text("newSysStartDate"));
			while(_ServerUpdateTime < ZallaDexLogin.GameServer.ServerTime){
				_ServerUpdateTime = _ServerUpdateTime.AddDays(7);
				// Rebuilds the date from its year to second parts, which drops anything below a
				// second, so the result can compare equal with the value saved in
				// WeekBossOverTime.
				_ServerUpdateTime = Convert.ToDateTime(_ServerUpdateTime.Year+"-"+_ServerUpdateTime.Month+"-"+_ServerUpdateTime.Day+" "
				                                            +_ServerUpdateTime.Hour+":"+_ServerUpdateTime.Minute+":"+_ServerUpdateTime.Second);
			}

			// The same week is still running when the saved reset time is in the future and equals
			// the computed boundary. Otherwise the saved data belongs to an earlier week, or to
			// none, and every tier is renewed below.
			if(PXSave.instance.WeekBossOverTime > ZallaDexLogin.GameServer.ServerTime && PXSave.instance.WeekBossOverTime == _ServerUpdateTime){
				#region 週王進度回復  回復數量計算.
				// Same week: the three lower tiers are only topped up by a buy when their HP item
				// count is zero or less; HP already held is left alone.
				if(ZallaDexLogin.GameServer.ItemList["WBNHP"].AsInt <= 0){
					ZallaDexLogin.GameServer.itemQuery(new ZallaDexLogin.ItemQuery(
						ZallaDexLogin.ItemAction.buy,
						"WBNHP",
						39000),
						OnUpdateBossNHP);
				}
				if(ZallaDexLogin.GameServer.ItemList["WBRHP"].AsInt <= 0){
					ZallaDexLogin.GameServer.itemQuery(new ZallaDexLogin.ItemQuery(
						ZallaDexLogin.ItemAction.buy,
						"WBRHP",
						420000),
						OnUpdateBossRHP);
				}
				if(ZallaDexLogin.GameServer.ItemList["WBSRHP"].AsInt <= 0){
					ZallaDexLogin.GameServer.itemQuery(new ZallaDexLogin.ItemQuery(
						ZallaDexLogin.ItemAction.buy,
						"WBSRHP",
						1350000),
						OnUpdateBossSRHP);
				}
				// For the timed tiers, a negative difference means the saved timer is behind
				// server time. A default DateTime is year 1, so for any present-day server time
				// the difference is far below -700000 days, and the inner test separates a timer
				// that ran out from one that was never set.
				if(PXSave.instance.WeekBoss_SSRTime.Subtract(ZallaDexLogin.GameServer.ServerTime).TotalSeconds < 0){
					// A timer that ran out is cleared, then any remaining HP is used up (the use
					// callback then buys) or, with none held, bought at once.
					if((PXSave.instance.WeekBoss_SSRTime.Subtract(ZallaDexLogin.GameServer.ServerTime).TotalDays) > ( - 700000)){
						PXSave.instance.WeekBoss_SSRTime 				= new DateTime();
						if(ZallaDexLogin.GameServer.ItemList["WBSSRHP"].AsInt > 0){
							ZallaDexLogin.GameServer.itemQuery(new ZallaDexLogin.ItemQuery(
								ZallaDexLogin.ItemAction.use,
								"WBSSRHP",
								ZallaDexLogin.GameServer.ItemList["WBSSRHP"].AsInt),
								OnUseBossSSRHP);
						}else{
							ZallaDexLogin.GameServer.itemQuery(new ZallaDexLogin.ItemQuery(
								ZallaDexLogin.ItemAction.buy,
								"WBSSRHP",
								19200000),
								OnUpdateBossSSRHP);
						}
					}else{
						// A timer that was never set only triggers a buy when no HP is held.
						if(ZallaDexLogin.GameServer.ItemList["WBSSRHP"].AsInt <= 0){
							PXSave.instance.WeekBoss_SSRTime 				= new DateTime();
							ZallaDexLogin.GameServer.itemQuery(new ZallaDexLogin.ItemQuery(
								ZallaDexLogin.ItemAction.buy,
								"WBSSRHP",
								19200000),
								OnUpdateBossSSRHP);
						}
					}
				}else{
					// While the timer still runs, the tier is only refilled, and its timer
					// cleared, once its HP item count is zero or less.
					if(ZallaDexLogin.GameServer.ItemList["WBSSRHP"].AsInt <= 0){
						PXSave.instance.WeekBoss_SSRTime 				= new DateTime();
						ZallaDexLogin.GameServer.itemQuery(new ZallaDexLogin.ItemQuery(
							ZallaDexLogin.ItemAction.buy,
							"WBSSRHP",
							19200000),
							OnUpdateBossSSRHP);
					}
				}				
				// The UR tier follows the same three cases as SSR with its own timer and item.
				if(PXSave.instance.WeekBoss_URTime.Subtract(ZallaDexLogin.GameServer.ServerTime).TotalSeconds < 0){
					if((PXSave.instance.WeekBoss_URTime.Subtract(ZallaDexLogin.GameServer.ServerTime).TotalDays) > ( - 700000)){
						PXSave.instance.WeekBoss_URTime 				= new DateTime();
						if(ZallaDexLogin.GameServer.ItemList["WBURHP"].AsInt > 0){
							ZallaDexLogin.GameServer.itemQuery(new ZallaDexLogin.ItemQuery(
								ZallaDexLogin.ItemAction.use,
								"WBURHP",
								ZallaDexLogin.GameServer.ItemList["WBURHP"].AsInt),
								OnUseBossURHP);
						}else{
							ZallaDexLogin.GameServer.itemQuery(new ZallaDexLogin.ItemQuery(
								ZallaDexLogin.ItemAction.buy,
								"WBURHP",
								43200000),
								OnUpdateBossURHP);
						}
					}else{
						if(ZallaDexLogin.GameServer.ItemList["WBURHP"].AsInt <= 0){
							PXSave.instance.WeekBoss_URTime 				= new DateTime();
							ZallaDexLogin.GameServer.itemQuery(new ZallaDexLogin.ItemQuery(
								ZallaDexLogin.ItemAction.buy,
								"WBURHP",
								43200000),
								OnUpdateBossURHP);
						}
					}
				}else{
					if(ZallaDexLogin.GameServer.ItemList["WBURHP"].AsInt <= 0){
						PXSave.instance.WeekBoss_URTime 				= new DateTime();
						ZallaDexLogin.GameServer.itemQuery(new ZallaDexLogin.ItemQuery(
							ZallaDexLogin.ItemAction.buy,
							"WBURHP",
							43200000),
							OnUpdateBossURHP);
					}
				}
				// The LG tier follows the same three cases with its own timer and item.
				if(PXSave.instance.WeekBoss_LGTime.Subtract(ZallaDexLogin.GameServer.ServerTime).TotalSeconds < 0){
					if((PXSave.instance.WeekBoss_LGTime.Subtract(ZallaDexLogin.GameServer.ServerTime).TotalDays) > ( - 700000)){
						PXSave.instance.WeekBoss_LGTime 				= new DateTime();
						if(ZallaDexLogin.GameServer.ItemList["WBLGHP"].AsInt > 0){
							ZallaDexLogin.GameServer.itemQuery(new ZallaDexLogin.ItemQuery(
								ZallaDexLogin.ItemAction.use,
								"WBLGHP",
								ZallaDexLogin.GameServer.ItemList["WBLGHP"].AsInt),
								OnUseBossLGHP);
						}else{
							ZallaDexLogin.GameServer.itemQuery(new ZallaDexLogin.ItemQuery(
								ZallaDexLogin.ItemAction.buy,
								"WBLGHP",
								120000000),
								OnUpdateBossLGHP);
						}
					}else{
						if(ZallaDexLogin.GameServer.ItemList["WBLGHP"].AsInt <= 0){
							PXSave.instance.WeekBoss_LGTime 				= new DateTime();
							ZallaDexLogin.GameServer.itemQuery(new ZallaDexLogin.ItemQuery(
								ZallaDexLogin.ItemAction.buy,
								"WBLGHP",
								120000000),
								OnUpdateBossLGHP);
						}
					}
				}else{
					if(ZallaDexLogin.GameServer.ItemList["WBLGHP"].AsInt <= 0){
						PXSave.instance.WeekBoss_LGTime 				= new DateTime();
						ZallaDexLogin.GameServer.itemQuery(new ZallaDexLogin.ItemQuery(
							ZallaDexLogin.ItemAction.buy,
							"WBLGHP",
							120000000),
							OnUpdateBossLGHP);
					}
				}
				#endregion
			}else{
				// New week: saves the new reset time and clears all three tier timers. For each
				// tier it uses up whatever HP is held, and the use callback then buys, or buys at
				// once when none is held.
				PXSave.instance.WeekBossOverTime				=	_ServerUpdateTime;
				PXSave.instance.WeekBoss_SSRTime 				= new DateTime();
				PXSave.instance.WeekBoss_URTime 				= new DateTime();
				PXSave.instance.WeekBoss_LGTime 				= new DateTime();
				if(ZallaDexLogin.GameServer.ItemList["WBNHP"].AsInt > 0){
					ZallaDexLogin.GameServer.itemQuery(new ZallaDexLogin.ItemQuery(
						ZallaDexLogin.ItemAction.use,
						"WBNHP",
						ZallaDexLogin.GameServer.ItemList["WBNHP"].AsInt),
						OnUseBossNHP);
				}else{
					ZallaDexLogin.GameServer.itemQuery(new ZallaDexLogin.ItemQuery(
						ZallaDexLogin.ItemAction.buy,
						"WBNHP",
						39000),
						OnUpdateBossNHP);
				}
				if(ZallaDexLogin.GameServer.ItemList["WBRHP"].AsInt > 0){
					ZallaDexLogin.GameServer.itemQuery(new ZallaDexLogin.ItemQuery(
						ZallaDexLogin.ItemAction.use,
						"WBRHP",
						ZallaDexLogin.GameServer.ItemList["WBRHP"].AsInt),
						OnUseBossRHP);
				}else{
					ZallaDexLogin.GameServer.itemQuery(new ZallaDexLogin.ItemQuery(
						ZallaDexLogin.ItemAction.buy,
						"WBRHP",
						420000),
						OnUpdateBossRHP);
				}
				if(ZallaDexLogin.GameServer.ItemList["WBSRHP"].AsInt > 0){
					ZallaDexLogin.GameServer.itemQuery(new ZallaDexLogin.ItemQuery(
						ZallaDexLogin.ItemAction.use,
						"WBSRHP",
						ZallaDexLogin.GameServer.ItemList["WBSRHP"].AsInt),
						OnUseBossSRHP);
				}else{
					ZallaDexLogin.GameServer.itemQuery(new ZallaDexLogin.ItemQuery(
						ZallaDexLogin.ItemAction.buy,
						"WBSRHP",
						1350000),
						OnUpdateBossSRHP);
				}
				if(ZallaDexLogin.GameServer.ItemList["WBSSRHP"].AsInt > 0){
					ZallaDexLogin.GameServer.itemQuery(new ZallaDexLogin.ItemQuery(
						ZallaDexLogin.ItemAction.use,
						"WBSSRHP",
						ZallaDexLogin.GameServer.ItemList["WBSSRHP"].AsInt),
						OnUseBossSSRHP);
				}else{
					ZallaDexLogin.GameServer.itemQuery(new ZallaDexLogin.ItemQuery(
						ZallaDexLogin.ItemAction.buy,
						"WBSSRHP",
						19200000),
						OnUpdateBossSSRHP);
				}
				if(ZallaDexLogin.GameServer.ItemList["WBURHP"].AsInt > 0){
					ZallaDexLogin.GameServer.itemQuery(new ZallaDexLogin.ItemQuery(
						ZallaDexLogin.ItemAction.use,
						"WBURHP",
						ZallaDexLogin.GameServer.ItemList["WBURHP"].AsInt),
						OnUseBossURHP);
				}else{
					ZallaDexLogin.GameServer.itemQuery(new ZallaDexLogin.ItemQuery(
						ZallaDexLogin.ItemAction.buy,
						"WBURHP",
						43200000),
						OnUpdateBossURHP);
				}
				if(ZallaDexLogin.GameServer.ItemList["WBLGHP"].AsInt > 0){
					ZallaDexLogin.GameServer.itemQuery(new ZallaDexLogin.ItemQuery(
						ZallaDexLogin.ItemAction.use,
						"WBLGHP",
						ZallaDexLogin.GameServer.ItemList["WBLGHP"].AsInt),
						OnUseBossLGHP);
				}else{
					ZallaDexLogin.GameServer.itemQuery(new ZallaDexLogin.ItemQuery(
						ZallaDexLogin.ItemAction.buy,
						"WBLGHP",
						120000000),
						OnUpdateBossLGHP);
				}
			}

			// Fills all six rows from wbInfo. The HP read here is the count before the item
			// queries above have answered; each buy callback redraws its row later.
			for(int i = 0 ;i < 6 ; i++){
				string 	_Name			 																			= m_WBInfoJSON["wbInfo"][i]["bossNumber"];

				m_WBBossDate[i].BossName																			= _Name;
				// HP is looked up by the digit in the boss name, not by the row index.
				m_WBBossDate[i].BossHP			 																	= GetWeekBossHP(m_WBBossDate[i].BossName) ;

				// The localization key is the boss name with "SP" replaced by "SOL";
				// SetItemIconName makes the reverse replacement for reward names.
				m_WBBossDate[i].Name.text 																			= TextLocalization.Language.text(_Name.Replace("SP","SOL"));
				m_WBBossDate[i].BossIcon.mainTexture 																= SetBakemonoIconName(m_WBInfoJSON["wbInfo"][i]["bossNumber"]);
				m_WBBossDate[i].HPValue.text 																		= ACValue.instance.SetString(m_WBBossDate[i].BossHP) + " / " + ACValue.instance.SetString(m_WBInfoJSON["wbInfo"][i]["bossHP"].AsDouble);
				// Example: 19500 held of a 39000 maximum fills half the bar. A maximum of 0 in the
				// data makes the double division give infinity or NaN and not throw.
				m_WBBossDate[i].HPBar.fillAmount 																	= (float)(m_WBBossDate[i].BossHP / m_WBInfoJSON["wbInfo"][i]["bossHP"].AsDouble);
	
			}
			// cpt is multiplied by 60 before CPcdtime adds it as seconds to the Unix epoch.
			StartCoroutine(CPcdtime(cpInfo["cpt"].AsInt*60));
			StartCoroutine(WBChallengeTime());
			m_Panel.SetActive(true);
			// Persists the reset time and tier timers that may have changed above.
			PXSave.save(true);
			Loading.Hide();
		}
	}
	/// <summary>
	/// Asks the player to resume; yes sends the request again.
	/// </summary>
	private void AskResend(ZallaDexLogin.ItemQuery i_Query, ZallaDexLogin.ZallaDexProfileCallback i_Callback){
		ConfirmationWindow.Create(TextLocalization.Language.text("confirmResumeGame"), delegate(bool value){
			// Declining leaves the request unsent, so the row keeps its last drawn HP until the
			// panel is enabled again.
			if(value) ZallaDexLogin.GameServer.itemQuery(i_Query, i_Callback);
		});
	}
	/// <summary>
	/// The Use and Update callbacks come in pairs, one pair per tier. A successful use is always
	/// followed by a buy, and a successful buy refreshes that tier's row. An error asks the player
	/// to resume, which sends the same request again. The quantity bought must match the other
	/// places that buy the same item.
	/// </summary>
	private void OnUseBossLGHP(string err, string message){
		if(err != null){
			// Re-reads the count from ItemList on each error, so the amount resent follows whatever
			// the client currently holds.
			AskResend(new ZallaDexLogin.ItemQuery(
				ZallaDexLogin.ItemAction.use,
				"WBLGHP",
				ZallaDexLogin.GameServer.ItemList["WBLGHP"].AsInt),
				OnUseBossLGHP);
		}else{
			ZallaDexLogin.GameServer.itemQuery(new ZallaDexLogin.ItemQuery(
				ZallaDexLogin.ItemAction.buy,
				"WBLGHP",
				120000000),
				OnUpdateBossLGHP);
		}
	}
	/// <summary>
	/// A successful LG buy redraws row 5 from the item list; an error offers to resend the same
	/// buy.
	/// </summary>
	private void OnUpdateBossLGHP(string err, string message){
		if(err != null){
			AskResend(new ZallaDexLogin.ItemQuery(
				ZallaDexLogin.ItemAction.buy,
				"WBLGHP",
				120000000),
				OnUpdateBossLGHP);
		}else{
			m_WBBossDate[5].BossHP			 						= GetWeekBossHP(m_WBBossDate[5].BossName);
			m_WBBossDate[5].HPValue.text 							= ACValue.instance.SetString(m_WBBossDate[5].BossHP) + " / " + ACValue.instance.SetString(m_WBInfoJSON["wbInfo"][5]["bossHP"].AsDouble);
			m_WBBossDate[5].HPBar.fillAmount 						= (float)(m_WBBossDate[5].BossHP / m_WBInfoJSON["wbInfo"][5]["bossHP"].AsDouble);
		}
	}

	/// <summary>
	/// UR pair: same flow as LG, using row 4 and its own buy quantity.
	/// </summary>
	private void OnUseBossURHP(string err,string message){
		if(err != null){
			AskResend(new ZallaDexLogin.ItemQuery(
				ZallaDexLogin.ItemAction.use,
				"WBURHP",
				ZallaDexLogin.GameServer.ItemList["WBURHP"].AsInt),
				OnUseBossURHP);
		}else{
			ZallaDexLogin.GameServer.itemQuery(new ZallaDexLogin.ItemQuery(
				ZallaDexLogin.ItemAction.buy,
				"WBURHP",
				43200000),
				OnUpdateBossURHP);
		}
	}
	private void OnUpdateBossURHP(string err, string message){
		if(err != null){
			AskResend(new ZallaDexLogin.ItemQuery(
				ZallaDexLogin.ItemAction.buy,
				"WBURHP",
				43200000),
				OnUpdateBossURHP);
		}else{
			m_WBBossDate[4].BossHP			 						= GetWeekBossHP(m_WBBossDate[4].BossName);
			m_WBBossDate[4].HPValue.text 							= ACValue.instance.SetString(m_WBBossDate[4].BossHP) + " / " + ACValue.instance.SetString(m_WBInfoJSON["wbInfo"][4]["bossHP"].AsDouble);
			m_WBBossDate[4].HPBar.fillAmount 						= (float)(m_WBBossDate[4].BossHP / m_WBInfoJSON["wbInfo"][4]["bossHP"].AsDouble);
		}
	}

	/// <summary>
	/// SSR pair: same flow, using row 3.
	/// </summary>
	private void OnUseBossSSRHP(string err,string message){
		if(err != null){
			AskResend(new ZallaDexLogin.ItemQuery(
				ZallaDexLogin.ItemAction.use,
				"WBSSRHP",
				ZallaDexLogin.GameServer.ItemList["WBSSRHP"].AsInt),
				OnUseBossSSRHP);
		}else{
			ZallaDexLogin.GameServer.itemQuery(new ZallaDexLogin.ItemQuery(
				ZallaDexLogin.ItemAction.buy,
				"WBSSRHP",
				19200000),
				OnUpdateBossSSRHP);
		}
	}

	private void OnUpdateBossSSRHP(string err, string message){
		if(err != null){
			AskResend(new ZallaDexLogin.ItemQuery(
				ZallaDexLogin.ItemAction.buy,
				"WBSSRHP",
				19200000),
				OnUpdateBossSSRHP);
		}else{
			m_WBBossDate[3].BossHP			 						= GetWeekBossHP(m_WBBossDate[3].BossName);
			m_WBBossDate[3].HPValue.text 							= ACValue.instance.SetString(m_WBBossDate[3].BossHP) + " / " + ACValue.instance.SetString(m_WBInfoJSON["wbInfo"][3]["bossHP"].AsDouble);
			m_WBBossDate[3].HPBar.fillAmount 						= (float)(m_WBBossDate[3].BossHP / m_WBInfoJSON["wbInfo"][3]["bossHP"].AsDouble);
		}
	}

	/// <summary>
	/// SR pair: same flow, using row 2.
	/// </summary>
	private void OnUseBossSRHP(string err, string message){
		if(err != null){
			AskResend(new ZallaDexLogin.ItemQuery(
				ZallaDexLogin.ItemAction.use,
				"WBSRHP",
				ZallaDexLogin.GameServer.ItemList["WBSRHP"].AsInt),
				OnUseBossSRHP);
		}else{
			ZallaDexLogin.GameServer.itemQuery(new ZallaDexLogin.ItemQuery(
				ZallaDexLogin.ItemAction.buy,
				"WBSRHP",
				1350000),
				OnUpdateBossSRHP);
		}
	}

	private void OnUpdateBossSRHP(string err, string message){
		if(err != null){
			AskResend(new ZallaDexLogin.ItemQuery(
				ZallaDexLogin.ItemAction.buy,
				"WBSRHP",
				1350000),
				OnUpdateBossSRHP);
		}else{
			m_WBBossDate[2].BossHP			 						= GetWeekBossHP(m_WBBossDate[2].BossName);
			m_WBBossDate[2].HPValue.text 							= ACValue.instance.SetString(m_WBBossDate[2].BossHP) + " / " + ACValue.instance.SetString(m_WBInfoJSON["wbInfo"][2]["bossHP"].AsDouble);
			m_WBBossDate[2].HPBar.fillAmount 						= (float)(m_WBBossDate[2].BossHP / m_WBInfoJSON["wbInfo"][2]["bossHP"].AsDouble);
		}
	}

	/// <summary>
	/// R pair: same flow, using row 1.
	/// </summary>
	private void OnUseBossRHP(string err, string message){
		if(err != null){
			AskResend(new ZallaDexLogin.ItemQuery(
				ZallaDexLogin.ItemAction.use,
				"WBRHP",
				ZallaDexLogin.GameServer.ItemList["WBRHP"].AsInt),
				OnUseBossRHP);
		}else{
			ZallaDexLogin.GameServer.itemQuery(new ZallaDexLogin.ItemQuery(
				ZallaDexLogin.ItemAction.buy,
				"WBRHP",
				420000),
				OnUpdateBossRHP);
		}
	}

	private void OnUpdateBossRHP(string err, string message){
		if(err != null){
			AskResend(new ZallaDexLogin.ItemQuery(
				ZallaDexLogin.ItemAction.buy,
				"WBRHP",
				420000),
				OnUpdateBossRHP);
		}else{
			m_WBBossDate[1].BossHP			 						= GetWeekBossHP(m_WBBossDate[1].BossName);
			m_WBBossDate[1].HPValue.text 							= ACValue.instance.SetString(m_WBBossDate[1].BossHP) + " / " + ACValue.instance.SetString(m_WBInfoJSON["wbInfo"][1]["bossHP"].AsDouble);
			m_WBBossDate[1].HPBar.fillAmount 						= (float)(m_WBBossDate[1].BossHP / m_WBInfoJSON["wbInfo"][1]["bossHP"].AsDouble);
		}
	}

	/// <summary>
	/// N pair: same flow, using row 0.
	/// </summary>
	private void OnUseBossNHP(string err,string message){
		if(err != null){
			AskResend(new ZallaDexLogin.ItemQuery(
				ZallaDexLogin.ItemAction.use,
				"WBNHP",
				ZallaDexLogin.GameServer.ItemList["WBNHP"].AsInt),
				OnUseBossNHP);
		}else{
			ZallaDexLogin.GameServer.itemQuery(new ZallaDexLogin.ItemQuery(
				ZallaDexLogin.ItemAction.buy,
				"WBNHP",
				39000),
				OnUpdateBossNHP);
		}
	}

	private void OnUpdateBossNHP(string err, string message){
		if(err != null){
			AskResend(new ZallaDexLogin.ItemQuery(
				ZallaDexLogin.ItemAction.buy,
				"WBNHP",
				39000),
				OnUpdateBossNHP);
		}else{
			m_WBBossDate[0].BossHP			 						= GetWeekBossHP(m_WBBossDate[0].BossName);
			m_WBBossDate[0].HPValue.text 							= ACValue.instance.SetString(m_WBBossDate[0].BossHP) + " / " + ACValue.instance.SetString(m_WBInfoJSON["wbInfo"][0]["bossHP"].AsDouble);
			m_WBBossDate[0].HPBar.fillAmount 						= (float)(m_WBBossDate[0].BossHP / m_WBInfoJSON["wbInfo"][0]["bossHP"].AsDouble);
		}
	}

	/// <summary>
	/// Hides the tooltip from OnAttackTip and the panel body, so it stays hidden until the next
	/// successful server check.
	/// </summary>
	void OnDisable(){
		UITooltip.Hide();
		m_Panel.SetActive(false);
	}

	#region  Panel Function
	/// <summary>
	/// Marks the chosen button with one sprite name and the other two with the other, then redraws
	/// the attack label using the new multiple.
	/// </summary>
	private void OnUseCP1(GameObject i_go){
		MasterAudio.PlaySoundAndForget("Click");
		m_UseCP1Btn.GetComponent<UISprite>().spriteName 	= "da1b";
		m_UseCP3Btn.GetComponent<UISprite>().spriteName 	= "da1c";
		m_UseCP5Btn.GetComponent<UISprite>().spriteName 	= "da1c";
		m_UseCP 											= 1;
		m_DmgMultiple 										= GetDmgMultiple(m_UseCP);
		// Example: m_DMG 120 with 1 CP shows 120.
		m_WBAttack.text = TextLocalization.Language.text("cohtap811").Replace("[atk]",ACValue.instance.SetString(m_DMG * (float)m_DmgMultiple));
	}

	private void OnUseCP3(GameObject i_go){
		MasterAudio.PlaySoundAndForget("Click");
		// Refused with a notice when CP capacity is below 3, so the selection and multiple stay
		// unchanged.
		if(m_CPMax < 3){
			TextEffect.Notice(TextLocalization.Language.text("cohtap808"));
			return;
		}
		m_UseCP1Btn.GetComponent<UISprite>().spriteName 	= "da1c";
		m_UseCP3Btn.GetComponent<UISprite>().spriteName 	= "da1b";
		m_UseCP5Btn.GetComponent<UISprite>().spriteName 	= "da1c";
		m_UseCP 											= 3;
		m_DmgMultiple 										= GetDmgMultiple(m_UseCP);
		// Example: m_DMG 120 with 3 CP gives a multiple of 5 and shows 600.
		m_WBAttack.text = TextLocalization.Language.text("cohtap811").Replace("[atk]",ACValue.instance.SetString(m_DMG * (float)m_DmgMultiple));
	}

	private void OnUseCP5(GameObject i_go){
		MasterAudio.PlaySoundAndForget("Click");
		// Needs CP capacity of at least 5; for example, capacity 4 allows the 3-CP choice but
		// refuses this one.
		if(m_CPMax < 5){
			TextEffect.Notice(TextLocalization.Language.text("cohtap808"));
			return;
		}
		m_UseCP1Btn.GetComponent<UISprite>().spriteName 	= "da1c";
		m_UseCP3Btn.GetComponent<UISprite>().spriteName 	= "da1c";
		m_UseCP5Btn.GetComponent<UISprite>().spriteName 	= "da1b";
		m_UseCP 											= 5;
		m_DmgMultiple 										= GetDmgMultiple(m_UseCP);
		// Example: m_DMG 120 with 5 CP gives a multiple of 10 and shows 1200.
		m_WBAttack.text = TextLocalization.Language.text("cohtap811").Replace("[atk]",ACValue.instance.SetString(m_DMG * (float)m_DmgMultiple));
	}
			
	private void OnAddCPvalue(GameObject i_go){
		// Opens the purchase dialog only when CP is below capacity.
		if(m_CP >= m_CPMax){
			return;
		}
		ConfirmationWindow.Create(TextLocalization.Language.text("cohtap809").Replace("[CP]",m_CPMax.ToString()),
		                          new ItemCost(InGameCurrency.gem,m_PayGem),
		                          CheckBuyCPItem);
	}

	private void OnAttackTip(GameObject go){
		UITooltip.Show(TextLocalization.Language.text("cohtap826"));
	}
		
	/// <summary>
	/// Opens the same purchase dialog as the add-CP button, but without the full-CP check.
	/// </summary>
	public void TipBuyCPItem(){
		ConfirmationWindow.Create(TextLocalization.Language.text("cohtap809").Replace("[CP]",m_CPMax.ToString()),
		                          new ItemCost(InGameCurrency.gem,m_PayGem),
		                          CheckBuyCPItem);
		}
	
	/// <summary>
	/// Runs after the dialog closes: declining returns at once, and accepting first checks the gem
	/// cost locally before contacting the server.
	/// </summary>
	private void CheckBuyCPItem(bool value)
	{
		if(!value)
			return;

		if(!PXSave.canAfford(new ItemCost(InGameCurrency.gem,m_PayGem))){
			TextEffect.Notice(TextLocalization.Language.text("cannotAffordGem"));
			return;
		}
		Loading.WaitShow();
		// Buys one "cpup" item; OnBuyCPItem then asks the weekly-boss service to apply it.
		ZallaDexLogin.GameServer.itemQuery(new ZallaDexLogin.ItemQuery(
			ZallaDexLogin.ItemAction.buy,
			"cpup",
			1),
			OnBuyCPItem);
	}

	/// <summary>
	/// Two-step purchase: only after the item buy succeeds is the cpup action sent. A failure here
	/// hides the wait indicator, which OnBuyCP hides otherwise.
	/// </summary>
	private void OnBuyCPItem(string err,string message){
		if(err != null){
			Loading.Hide();
			TextEffect.Notice(TextLocalization.Language.text("reportFail"));
		}else{
			ZallaDexLogin.GameServer.weeklyBossQuery(new ZallaDexLogin.WeeklyBossQuery(
				ZallaDexLogin.WeeklyBossAction.cpup,null,1),
				OnBuyCP);
		}
	}

	private void OnBuyCP(string err,string message){
		Loading.Hide();
		if(err != null){
			TextEffect.Notice(TextLocalization.Language.text("reportFail"));
		}else if(message != null){
			// Gems are deducted locally only after both server steps have succeeded.
			PXSave.pay(new ItemCost(InGameCurrency.gem,m_PayGem));

			JSONClass info = (JSONClass)JSONClass.Parse(message);
			JSONClass cpInfo = (JSONClass)JSONClass.Parse(info["info"]["cpInfo"].ToString());	
			m_CP				=	cpInfo["cp"].AsInt;
			m_CPMax				=	cpInfo["cpmax"].AsInt;
			m_CPExpbar.value = m_CPMax >= 10? 1:cpInfo["cpxp"].AsFloat / cpInfo["cpnext"].AsFloat;
			NguiUtil.SetText(m_CPLv, "Lv." + m_CPMax);
			m_CPValue.text	 	=	m_CP +" / "+ m_CPMax;
			// Starts another cooldown coroutine with the new cpt; each call to CPcdtime runs on
			// its own.
			if(cpInfo != null)
				StartCoroutine(CPcdtime(cpInfo["cpt"].AsInt*60));
		}
	}

	/// <summary>
	/// Loops every half second for as long as the coroutine runs. Bosses 3 to 5 count down their
	/// own tier timer; bosses 0 to 2 count down to the weekly reset.
	/// </summary>
	IEnumerator WBChallengeTime(){
		TimeSpan _ServerUpdateTime;
		TimeSpan _WBChallengeTime;
		int _shownBoss;
		while(true){
			if(m_SelectBoss == 3){
				_WBChallengeTime = PXSave.instance.WeekBoss_SSRTime.Subtract(ZallaDexLogin.GameServer.ServerTime);
			}else if(m_SelectBoss == 4){
				_WBChallengeTime = PXSave.instance.WeekBoss_URTime.Subtract(ZallaDexLogin.GameServer.ServerTime);
			}else if(m_SelectBoss == 5){
				_WBChallengeTime = PXSave.instance.WeekBoss_LGTime.Subtract(ZallaDexLogin.GameServer.ServerTime);
			}else{
				_WBChallengeTime = PXSave.instance.WeekBossOverTime.Subtract(ZallaDexLogin.GameServer.ServerTime);
			}
			_ServerUpdateTime = PXSave.instance.WeekBossOverTime.Subtract(ZallaDexLogin.GameServer.ServerTime);
			// Shows the time left to the weekly reset as days, hours, minutes and seconds. Once
			// the reset is reached, the whole parent object is deactivated.
			if(_ServerUpdateTime.TotalMilliseconds > 0){
				m_WBUptateTime.text = TextLocalization.Language.text("waitAction") + "\n" + _ServerUpdateTime.Days + TextLocalization.Language.text("day") 
					+ _ServerUpdateTime.Hours + TextLocalization.Language.text("hour") + _ServerUpdateTime.Minutes + TextLocalization.Language.text("minute") 
						+ _ServerUpdateTime.Seconds + TextLocalization.Language.text("sec");
			}else{
				transform.parent.gameObject.SetActive(false);
			}
			if(_WBChallengeTime.TotalMilliseconds > 0){
				// Bosses 0 to 2 have no timer of their own, so their line is left empty while the
				// week runs.
				if(m_SelectBoss < 3){
					m_WBChallengeTimeLeft.text	= string.Empty;
				}else{
					// Hours include whole days; for example, 1 day, 2 hours, 5 minutes and 9
					// seconds shows "26:05:09".
					m_WBChallengeTimeLeft.text 	= TextLocalization.Language.text("cohtap814").Replace("[time]",
						(_WBChallengeTime.Hours + _WBChallengeTime.Days * 24) + ":" + _WBChallengeTime.Minutes.ToString("00") + ":" + _WBChallengeTime.Seconds.ToString("00"));
				}
			}else{
				_shownBoss = m_SelectBoss;
				// A timer that was never set shows the "not started" text. The loop then waits
				// until the player scrolls to another boss or the weekly countdown's second
				// changes, so the countdown above and its reset check go on.
				if(_WBChallengeTime.TotalDays <= ( - 700000)){
					m_WBChallengeTimeLeft.text 	= TextLocalization.Language.text("cohtap812");
					yield return new WaitWhile(()=> _shownBoss == m_SelectBoss && PXSave.instance.WeekBossOverTime.Subtract(ZallaDexLogin.GameServer.ServerTime).Seconds == _ServerUpdateTime.Seconds);
				}else{
					// A tier timer that was set and has now run out deactivates the parent object,
					// as the weekly reset does.
					transform.parent.gameObject.SetActive(false);
				}
			}
			yield return new WaitForSeconds(0.5f);	
		}
	}

	/// <summary>
	/// i_TimeINT is a count of seconds since the Unix epoch. When CP is full, the label is hidden
	/// and the coroutine ends without contacting the server.
	/// </summary>
	IEnumerator CPcdtime(int i_TimeINT){
		if(m_CP >= m_CPMax){
			m_CPCd.SetActive(false);
			yield return null;
		}else{
			m_CPCd.SetActive(true);

			int _dstime = 0;
			// The DSTime value is parsed only when the lookup returns something other than the key
			// itself; a failed parse leaves 0.
			if(TextLocalization.Language.text("DSTime") != "DSTime"){
				int.TryParse(TextLocalization.Language.text("DSTime"), out _dstime );
			}

			// The epoch time is shifted by -3 hours and then by DSTime hours; for example, DSTime
			// 1 gives -4 hours.
			DateTime _cpnexttime = new DateTime(1970, 1, 1, 0, 0, 0).AddSeconds(i_TimeINT).AddHours( (-3 - _dstime) );
			TimeSpan _cpcdtime = _cpnexttime.Subtract(ZallaDexLogin.GameServer.ServerTime);
			// Redraws hh:mm:ss every half second; Hours leaves out whole days, so a wait longer
			// than a day shows only its remainder.
			while(_cpcdtime.TotalMilliseconds > 0){
				m_CPCd.text =  _cpcdtime.Hours.ToString("00") + ":" + _cpcdtime.Minutes.ToString("00") + ":" + 
						_cpcdtime.Seconds.ToString("00");
				_cpcdtime = _cpnexttime.Subtract(ZallaDexLogin.GameServer.ServerTime);
				yield return new WaitForSeconds(.5f);
			}
			// When the cooldown ends, asks the server again; CheckServerCP starts a new countdown,
			// so the cycle repeats until CP is full.
			ZallaDexLogin.GameServer.weeklyBossQuery(new ZallaDexLogin.WeeklyBossQuery(
				ZallaDexLogin.WeeklyBossAction.wbcpCheck,null,1),
				CheckServerCP);
		}
	}

	/// <summary>
	/// On error it only shows a notice and does not retry, so the cooldown display stops until the
	/// panel is enabled again.
	/// </summary>
	void CheckServerCP(string err, string message){
		if(err != null){
			TextEffect.Notice(TextLocalization.Language.text("confirmResumeGame"));
			return;
		}
		if(message != null){
			JSONClass info = (JSONClass)JSONClass.Parse(message);
			JSONClass cpInfo = (JSONClass)JSONClass.Parse(info["info"]["cpInfo"].ToString());	
			m_CP				=	cpInfo["cp"].AsInt;
			m_CPMax				=	cpInfo["cpmax"].AsInt;
			m_CPExpbar.value = m_CPMax >= 10? 1:cpInfo["cpxp"].AsFloat / cpInfo["cpnext"].AsFloat;
			NguiUtil.SetText(m_CPLv, "Lv." + m_CPMax);
			m_CPValue.text	 	=	m_CP +" / "+ m_CPMax;
			// Restarts the countdown with the new cpt; if CP is now full, CPcdtime hides the label
			// and ends.
			if(cpInfo != null)
				StartCoroutine(CPcdtime(cpInfo["cpt"].AsInt*60));
		}			
	}
	#endregion

	#region ItemTexture
	/// <summary>
	/// Maps a reward name to an icon under SVN_Art_PNG by replacing "SOL" with "SP" and keeping the
	/// first five characters. A name shorter than five characters after the replacement makes
	/// Substring throw; a missing texture returns null.
	/// </summary>
	public Texture SetItemIconName(string i_name){
		i_name  = i_name.Replace("SOL","SP").Substring(0,5);
		Texture item = Resources.Load<Texture2D>("SVN_Art_PNG/" + i_name);
		if(item != null)
			return item;
		return null;
	}

	/// <summary>
	/// Same lookup for boss icons, without the replacement. It also needs at least five characters.
	/// </summary>
	public Texture SetBakemonoIconName(string i_name){
		i_name  = i_name.Substring(0,5);
		Texture item = Resources.Load<Texture2D>("SVN_Art_PNG/" + i_name);
		if(item != null)
			return item;
		return null;
	}
	#endregion

	/// <summary>
	/// 1 CP gives a multiple of 1, 3 CP give 5, and 5 CP, or any other count, give 10.
	/// </summary>
	public int GetDmgMultiple(int i_UseCP){
		switch(i_UseCP){
			case 1:
				return 1;
			case 3:
				return 5;
			case 5:
				return 10;
			default:
				return 10;
		}			
	}

	public double GetWeekBossHP(string i_WBname){
		// Reads the digit at index 5 of the boss name: 1 to 6 select the N, R, SR, SSR, UR and LG
		// HP items in that order. A non-digit makes int.Parse throw, and a name shorter than six
		// characters makes Substring throw.
		int _getWBNumber = int.Parse(i_WBname.Substring(5,1));
		switch(_getWBNumber){
			case 1:
				return ZallaDexLogin.GameServer.ItemList["WBNHP"].AsDouble;
			case 2:
				return ZallaDexLogin.GameServer.ItemList["WBRHP"].AsDouble;
			case 3:
				return ZallaDexLogin.GameServer.ItemList["WBSRHP"].AsDouble;
			case 4:
				return ZallaDexLogin.GameServer.ItemList["WBSSRHP"].AsDouble;
			case 5:
				return ZallaDexLogin.GameServer.ItemList["WBURHP"].AsDouble;
			case 6:
				return ZallaDexLogin.GameServer.ItemList["WBLGHP"].AsDouble;
		}
		// Digits 0 and 7 to 9 fall back to the LG item.
		return ZallaDexLogin.GameServer.ItemList["WBLGHP"].AsDouble;
	}

	/// <summary>
	/// Refills the selected boss's HP when its item count is zero or less, clearing the tier timer
	/// for bosses 3 to 5. Index 5 and any other value use the LG branch.
	/// </summary>
	public void ResetBossHP(){
		bool _buying = false;
		switch(m_SelectBoss){
			case 0:
				if(ZallaDexLogin.GameServer.ItemList["WBNHP"].AsInt <= 0){
					_buying = true;
					ZallaDexLogin.GameServer.itemQuery(new ZallaDexLogin.ItemQuery(
					ZallaDexLogin.ItemAction.buy,
					"WBNHP",
					39000),
					PxTapGameControl.instance.OnUpdateBossHP);
				}
				break;
			case 1:
				if(ZallaDexLogin.GameServer.ItemList["WBRHP"].AsInt <= 0){
					_buying = true;
					ZallaDexLogin.GameServer.itemQuery(new ZallaDexLogin.ItemQuery(
						ZallaDexLogin.ItemAction.buy,
						"WBRHP",
						420000),
						PxTapGameControl.instance.OnUpdateBossHP);
				}
				break;
			case 2:
				if(ZallaDexLogin.GameServer.ItemList["WBSRHP"].AsInt <= 0){
					_buying = true;
					ZallaDexLogin.GameServer.itemQuery(new ZallaDexLogin.ItemQuery(
						ZallaDexLogin.ItemAction.buy,
						"WBSRHP",
						1350000),
						PxTapGameControl.instance.OnUpdateBossHP);
				}
				break;
			case 3:
				if(ZallaDexLogin.GameServer.ItemList["WBSSRHP"].AsInt <= 0){
					_buying = true;
					PXSave.instance.WeekBoss_SSRTime 					= new DateTime();
					ZallaDexLogin.GameServer.itemQuery(new ZallaDexLogin.ItemQuery(
						ZallaDexLogin.ItemAction.buy,
						"WBSSRHP",
						19200000),
						PxTapGameControl.instance.OnUpdateBossHP);
				}
				break;
			case 4:
				if(ZallaDexLogin.GameServer.ItemList["WBURHP"].AsInt <= 0){
					_buying = true;
					PXSave.instance.WeekBoss_URTime 					= new DateTime();
					ZallaDexLogin.GameServer.itemQuery(new ZallaDexLogin.ItemQuery(
						ZallaDexLogin.ItemAction.buy,
						"WBURHP",
						43200000),
						PxTapGameControl.instance.OnUpdateBossHP);
				}
				break;
			default:
				if(ZallaDexLogin.GameServer.ItemList["WBLGHP"].AsInt <= 0){
					_buying = true;
					PXSave.instance.WeekBoss_LGTime 					= new DateTime();
					ZallaDexLogin.GameServer.itemQuery(new ZallaDexLogin.ItemQuery(
						ZallaDexLogin.ItemAction.buy,
						"WBLGHP",
						120000000),
						PxTapGameControl.instance.OnUpdateBossHP);
				}
				break;
		}
		// When nothing had to be bought, the game control's HP callback is still called directly
		// with null error and message, so it runs in both cases.
		if(!_buying){
			PxTapGameControl.instance.OnUpdateBossHP(null,null);
		}
	}
}
