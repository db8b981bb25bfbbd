/*
 * Runs the weekly and activity boss fights: EnterWeekBoss clears running attack effects and pets,
 * loads boss HP from the selected boss UI and brings the boss on screen, then starts the BossTime
 * timer. A "draw" request ends the fight; its reply lands in OnKillWeekBoss, which reports the
 * damage dealt as an item use through WBLeftHP or ABLeftHP and then opens the results UI.
 * OnExitWeekClick runs ExitWeekBoss to fade out, restore the normal UI and start the next enemy.
 * m_WeekOrActivity (0 weekly, 1 activity) picks which boss UI every step reads, m_WBKill picks
 * whether a fresh boss object is spawned, and m_TotalDMG and m_LeftHPQuery carry the fight's
 * result between the steps.
 */
using UnityEngine;
using System.Collections;
using DarkTonic.MasterAudio;
using System.Collections.Generic;
using DaikonForge.UI;
using System;
using ZallaDexLogin;
using SimpleJSON;

public partial class PxTapGameControl : MonoBehaviour {

	/// <summary>
	/// Coroutine that turns the field into a boss fight; i_type is only passed on to the boss's
	/// SetData. With m_WBKill a new boss prefab is spawned and the old enemy is dragged off screen;
	/// otherwise the current enemy itself walks in from m_BossBirthPos[0] and becomes the boss.
	/// Either way BossTime is started and touch input is re-enabled at the end.
	/// </summary>
	IEnumerator EnterWeekBoss(int i_type)
	{
		//並列ウールショット
		WoolControl.Set(0);
		
		//スライド攻撃ファイナライズ
		if((int)m_NewAttackSlideEffectMax > 0)
		{
			// An effect is fetched from the pool under the "SlideAttack1" key and closed, and both
			// counters are zeroed so the slide attack no longer counts as running during the boss
			// fight.
			NewAttackSlideEffect _newAttackEffect = ObjectPool.instance.GetObj<NewAttackSlideEffect>("SlideAttack1");
			_newAttackEffect.Close();
			
			m_NewAttackSlideEffectMax = 0;
			m_NewAttackSlideShowTime  = 0;
		}
		
		//スパーク攻撃ファイナライズ
		if((int)m_NewAttackTouchEffectMax > 0)
		{
			// Ten effects of each touch-attack key are fetched and closed before the counter is
			// reset.
			for(int i=0; i<10; i++)
			{
				NewAttackTouchEffect _newAttackEffect1 = ObjectPool.instance.GetObj<NewAttackTouchEffect>("TouchAttack1");
				_newAttackEffect1.Close();
				
				NewAttackTouchEffect _newAttackEffect2 = ObjectPool.instance.GetObj<NewAttackTouchEffect>("TouchAttack2");
				_newAttackEffect2.Close();
			}
			m_NewAttackTouchEffectMax = 0;
		}
		
		
		// Active pets are closed one per frame, so three active pets spread the closing over three
		// frames.
		for(int i=0; i<m_Pet.Length; i++)
		{
			if(m_Pet[i].gameObject.activeSelf)
			{
				m_Pet[i].Close();
				yield return new WaitForEndOfFrame();
			}
		}
		
		//旧ボス
		if(m_WeekBossResultsUI.gameObject.activeInHierarchy) m_WeekBossResultsUI.Close();			//結果報酬を閉じます
		// The boss that will be fought: either a freshly spawned instance or the current enemy.
		Bakemono			_NowWeeklyBoss = null;
		// The weekly and activity branches mirror each other and differ only in which boss UI and
		// JSON they read.
		if(m_WeekOrActivity == 0)		//週間
		{
			m_WeekBossUI.transform.parent.gameObject.SetActive(false);					//ボスクエストのUIを閉じる
			// The time limit is copied before BossTime is started further down.
			m_BossTimeCount = m_WeekBossUI.m_ChallengeBossTime;
			if(m_WBKill)
			{
				yield return new WaitForEndOfFrame();
				// The prefab path uses the first five characters of the boss name; Substring
				// throws if the name is shorter than that. Init runs before SetData below.
				_NowWeeklyBoss = Instantiate( Resources.Load<Bakemono>("Parfeb/Sheep/"+m_WeekBossUI.m_WBBossDate[m_WeekBossUI.m_SelectBoss].BossName.Substring(0,5)) );	//死んだ状態のだけを出現
				_NowWeeklyBoss.transform.parent	= m_LevelBakemono.transform;
				_NowWeeklyBoss.Init();		//出現したボスの初期設定
			}else
			{
				// Without a spawn, the enemy already on screen is reused as the boss.
				_NowWeeklyBoss = m_NowBakemono;
			}
			// The name is localized after every "SP" in the boss name is replaced with "SOL".
			m_Clontrol.m_BakemonoName.text		= TextLocalization.Language.text(m_WeekBossUI.m_WBBossDate[m_WeekBossUI.m_SelectBoss].BossName.Replace("SP","SOL"));
			// m_BossHP is the remaining HP reported by the UI, while m_AllBossHP is the full HP
			// from the "wbInfo" entry at the selected index.
			m_BossHP							= m_WeekBossUI.GetWeekBossHP(m_WeekBossUI.m_WBBossDate[m_WeekBossUI.m_SelectBoss].BossName);							//今のボスのHP
			m_AllBossHP							= m_WeekBossUI.m_WBInfoJSON["wbInfo"][m_WeekBossUI.m_SelectBoss]["bossHP"].AsDouble;
			m_BossMoney							= 0;																//ボスのお金
			_NowWeeklyBoss.SetData(i_type, m_BossHP, m_BossMoney);													//ボスで生成したボスデータ
			m_Clontrol.m_BakemonoHP.text		= ACValue.instance.SetString(m_BossHP) + " HP";									//HP表示
			// The bar shows remaining over full HP; 300 left of 1000 gives a fill of 0.3.
			m_Clontrol.m_BakemonoHPBar.fillAmount = (float)(m_BossHP / m_WeekBossUI.m_WBInfoJSON["wbInfo"][m_WeekBossUI.m_SelectBoss]["bossHP"].AsDouble);
		}else if(m_WeekOrActivity == 1)
		{
			m_ActivityBossUI.transform.parent.gameObject.SetActive(false);
			m_BossTimeCount = m_ActivityBossUI.m_ChallengeBossTime;
			if(m_WBKill)
			{
				yield return new WaitForEndOfFrame();
				// The activity branch reads the same "wbInfo" key, but from m_ABInfoJSON.
				_NowWeeklyBoss	= Instantiate( Resources.Load<Bakemono>("Parfeb/Sheep/"+m_ActivityBossUI.m_ABBossDate[m_ActivityBossUI.m_SelectBoss].BossName.Substring(0,5)) );
				_NowWeeklyBoss.transform.parent	= m_LevelBakemono.transform;
				_NowWeeklyBoss.Init();
			}else
			{
				_NowWeeklyBoss = m_NowBakemono;
			}
			m_Clontrol.m_BakemonoName.text		= TextLocalization.Language.text(m_ActivityBossUI.m_ABBossDate[m_ActivityBossUI.m_SelectBoss].BossName.Replace("SP","SOL"));
			m_BossHP							= m_ActivityBossUI.GetActivityBossHP(m_ActivityBossUI.m_ABBossDate[m_ActivityBossUI.m_SelectBoss].BossName);
			m_AllBossHP							= m_ActivityBossUI.m_ABInfoJSON["wbInfo"][m_ActivityBossUI.m_SelectBoss]["bossHP"].AsDouble;
			m_BossMoney							= 0;																//ボスのお金
			_NowWeeklyBoss.SetData(i_type, m_BossHP, m_BossMoney);													//ボスで生成したボスデータ
			m_Clontrol.m_BakemonoHP.text		= ACValue.instance.SetString(m_BossHP) + " HP";									//HP表示
			m_Clontrol.m_BakemonoHPBar.fillAmount = (float)(m_BossHP / m_ActivityBossUI.m_ABInfoJSON["wbInfo"][m_ActivityBossUI.m_SelectBoss]["bossHP"].AsDouble);
		}

		//Bar初期化
		m_isPlayBoss = true;
		// Damage is reset for this fight; OnKillWeekBoss later caps the reported item use at this
		// value.
		m_TotalDMG	= 0;
		m_Clontrol.m_BossTimeBar.fillAmount 	= 1.0f;
		m_Clontrol.m_BossTimeTxtObj.SetActive( true );
		//地域表示
		m_Clontrol.m_LevelPointLabel.text		= "Boss";
		m_Clontrol.m_LevelLabel.text			= "Week";

		//行動制限
		m_BossAttackCount						= 0;

		//ボスが生成されていれば
		if(m_WBKill)
		{
			// Spawn path: the boss is scaled and set to its Feed animation, and a shadow effect
			// grows from zero at the old enemy's position, or at the boss's fixed position when
			// there is no old enemy.
			_NowWeeklyBoss.transform.localScale		= _NowWeeklyBoss.m_BossSize;
			_NowWeeklyBoss.SetAnim(Bakemono.SheepState.Feed);
			GFXS				_BossEffect			= ObjectPool.instance.GetObj<GFXS>("ShadowBoss");
			if(_BossEffect!=null)
			{
				_BossEffect.SetScale(Vector3.zero);
				if(m_NowBakemono != null)
				{
					_BossEffect.SetOpen(m_NowBakemono.transform.position);
				}
				else
				{
					_BossEffect.SetOpen(_NowWeeklyBoss.m_FixedPos);
				}
			}
			
			float				_Size				= _NowWeeklyBoss.m_BossSize.x;
			// Each fixed step adds 0.65 × Time.deltaTime to the scale, so a boss size of 1.3 takes
			// about two seconds of accumulated deltaTime to reach.
			for (float i=0f; i<_Size; i+=Time.deltaTime*0.65f)
			{
				i								= Mathf.Min(_Size,i);
				if(_BossEffect!=null) _BossEffect.SetScale(new Vector3(i,i,i));
				yield return new WaitForFixedUpdate();
			}
			
			//近くに来たときに鳴くサウンド
			if(m_NowBakemono != null)
			{
				m_NowBakemono.SetAnim(Bakemono.SheepState.Shock);
			}
			MasterAudio.PlaySoundAndForget("BossShow");
			
			
			//待機する理由は鳴いた仕草が出るのを待つため
			if(m_NowBakemono != null)
			{
				// The 0.9 s wait happens only when an old enemy exists, so that its Shock
				// animation can play before it goes back to Idel.
				yield return new WaitForSeconds(0.90f);
				m_NowBakemono.SetAnim(Bakemono.SheepState.Idel);
			}
			
			//ボスの出現
			_NowWeeklyBoss.transform.position	= new Vector3(0,25,0);
			_NowWeeklyBoss.Open();
			while(Vector3.Distance(_NowWeeklyBoss.transform.localPosition,_NowWeeklyBoss.m_FixedPos) > 0)
			{
				_NowWeeklyBoss.transform.localPosition 	= Vector3.MoveTowards(_NowWeeklyBoss.transform.position,_NowWeeklyBoss.m_FixedPos,45*Time.deltaTime);
				yield return new WaitForEndOfFrame();
			}
			MasterAudio.PlaySoundAndForget("WeekBossShow");
			Wobble();
			if(_BossEffect!=null) _BossEffect.SetClose();



			//端に連れていかれて死ぬ
			if(m_NowBakemono != null)
			{
				// The old enemy is pulled to (-25, 15, 0) at 40 units per second. Its scale runs
				// from s at the start to 6s − 1 on arrival (1 grows to 5), and its spin per frame
				// rises from 0 to 500 degrees as it closes in. If it already sits at that point,
				// _MaxDis is 0 and the loop is skipped.
				float		_MaxSize	= m_NowBakemono.transform.localScale.x * 5;	//バケモノの大きさを代入
				float		_MaxDis		= Vector3.Distance(m_NowBakemono.transform.localPosition,new Vector3(-25,15,0));
				while(Vector3.Distance(m_NowBakemono.transform.localPosition,new Vector3(-25,15,0)) > 0)
				{
					float		_nowSize	= _MaxSize/5 + (_MaxSize-1)*(1.0f - Vector3.Distance(m_NowBakemono.transform.localPosition,new Vector3(-25,15,0)) / _MaxDis);
					m_NowBakemono.transform.localPosition 	= Vector3.MoveTowards(m_NowBakemono.transform.position,new Vector3(-25,15,0),40*Time.deltaTime);
					m_NowBakemono.transform.localScale		= new Vector3(_nowSize,_nowSize,_nowSize);
					m_NowBakemono.transform.Rotate(new Vector3(0,0,500*(1.0f - Vector3.Distance(m_NowBakemono.transform.localPosition,new Vector3(-25,15,0)) / _MaxDis)));
					yield return new WaitForEndOfFrame();
				}
				// The spin is cleared before the object is closed.
				m_NowBakemono.transform.localRotation	= new Quaternion();
				yield return new WaitForEndOfFrame();
				m_NowBakemono.Close();
			}
			// From here on the new boss is the current enemy, which OnKillWeekBoss and
			// ExitWeekBoss act on.
			m_NowBakemono					= _NowWeeklyBoss;
		}else
		{
			// Reuse path: the enemy starts fully transparent at the birth point and runs in, while
			// both its own alpha and the HP bar's alpha follow the progress 1 − remaining distance
			// / total distance (0 at the birth point, 1 at the fixed position).
			m_NowBakemono.SetSheepAlphaCurve(0);
			m_NowBakemono.transform.position 	= new Vector3(m_BossBirthPos[0].transform.position.x, m_BossBirthPos[0].transform.position.y, 0);	//歩いて現れている風にする
			m_NowBakemono.Open();
			
			float				_X				= m_BossBirthPos[0].transform.position.x;
			float				_Y				= m_BossBirthPos[0].transform.position.y;	
			
			yield return new WaitForSeconds(0.1f);
			m_Clontrol.m_BakemonoHPUI.GetComponent<UIWidget>().alpha = 0;
			m_NowBakemono.SetAnim(Bakemono.SheepState.Run);
			// The walk continues while x and y are both still above the target (x with a 0.1
			// margin). Max keeps each coordinate from passing the target, and each fixed step
			// moves 0.2 units.
			while(_X > m_NowBakemono.m_FixedPos.x+0.1f && _Y > m_NowBakemono.m_FixedPos.y && m_NowBakemono != null)
			{
				_X = Mathf.Max(m_NowBakemono.transform.localPosition.x, m_NowBakemono.m_FixedPos.x);
				_Y = Mathf.Max(m_NowBakemono.transform.localPosition.y, m_NowBakemono.m_FixedPos.y);
				
				//HP最後に表示
				m_Clontrol.m_BakemonoHPUI.transform.position 	= new Vector3(m_NowBakemono.transform.position.x,m_NowBakemono.transform.position.y - 1.7f,m_NowBakemono.transform.position.z) / m_SheepCamera.orthographicSize;
				m_Clontrol.m_BakemonoHPUI.transform.localScale = Vector3.one * HpBarZoom.Normal;
				m_Clontrol.m_BakemonoHPUI.GetComponent<UIWidget>().alpha = m_HpbarAlphaCurve.Evaluate(1-Vector3.Distance(m_NowBakemono.transform.localPosition, m_NowBakemono.m_FixedPos) / Vector3.Distance(m_BossBirthPos[0].transform.position, m_NowBakemono.m_FixedPos));
				m_NowBakemono.SetSheepAlphaCurve(1 - Vector3.Distance(m_NowBakemono.transform.localPosition, m_NowBakemono.m_FixedPos) / Vector3.Distance(m_BossBirthPos[0].transform.position, m_NowBakemono.m_FixedPos));
				m_NowBakemono.transform.localPosition = Vector3.MoveTowards(new Vector3(_X,_Y),	m_NowBakemono.m_FixedPos,	0.2f);
				yield return new WaitForFixedUpdate();
			}
			// Kanryou is called once the enemy has reached its place.
			m_NowBakemono.Kanryou();
		}
		yield return new WaitForFixedUpdate();

		
		//BOSS戦闘の制限時間開始
		StartCoroutine("BossTime");
		
		//HP最後に表示
		m_Clontrol.m_BakemonoHPUI.transform.position 	= new Vector3(m_NowBakemono.transform.position.x,m_NowBakemono.transform.position.y - 1.7f,m_NowBakemono.transform.position.z) / m_SheepCamera.orthographicSize;
		m_Clontrol.m_BakemonoHPUI.GetComponent<UIWidget>().alpha = 1;
		m_Clontrol.m_BakemonoHPUI.SetActive(true);
		// Only the exit button that matches the current mode is shown.
		m_Clontrol.m_ExitWeekBut.SetActive(m_WeekOrActivity == 0);
		m_Clontrol.m_ExitActivityBut.SetActive(m_WeekOrActivity == 1);
		//プレイヤーが出ている時	最初は有効化だけOFF		同時に撮影で反応なくすため入れる
		if(!m_isEditEM)		{m_TouchPanel.SetActive(true);}
	}
	
	
	
	/// <summary>
	/// Server reply to the boss "draw" request. The enemy is cleared first, whatever the result (a
	/// killed boss only once, as a resent draw answers here again). On a network error the player
	/// is asked to resume, and WBReconnect either resends the request or exits.
	/// </summary>
	void OnKillWeekBoss(string err, string message){
		// m_isType is reset before the reply is handled.
		m_isType = 0;

		//ボスが生成されたのであれば・・・
		if(m_WBKill)
		{
			//旧ボス規模
			if(m_NowBakemono != null) Destroy(m_NowBakemono.gameObject);
		}else{
			// When no boss was spawned, the enemy that walked in runs away through WBNigeru
			// instead of being destroyed.
			StartCoroutine(WBNigeru());
		}
		
		//接続不良だったら
		if(err != null) {
			// On an error the reply is not parsed; WBReconnect receives the player's choice.
			Loading.Hide();
			ConfirmationWindow.Create(TextLocalization.Language.text("confirmResumeGame"), WBReconnect);
			return;
		}

		// The reply is parsed twice: first the whole message, then its "info" field as its own
		// object. The result is kept for the results UI, which WBLeftHP and ABLeftHP open later.
		m_WBKillinfoJSON = (JSONClass)JSON.Parse(message);
		m_WBKillinfoJSON = (JSONClass)JSON.Parse(m_WBKillinfoJSON["info"].ToString());
		//倒したボスに与えた武器ダメージ分の残りのボステキストを表示()
		string				_WBItemName;

		// Selected indexes 0–4 each map to their own item name, and any other index maps to the
		// last one. WBLeftHP and ABLeftHP repeat the same tables, so changes must be made in all
		// three places.
		if(m_WeekOrActivity == 0)
		{
			switch(m_WeekBossUI.m_SelectBoss)
			{
				case 0:
				_WBItemName	= "WBNHP";
				break;
				
				case 1:
				_WBItemName	= "WBRHP";
				break;
				
				case 2:
				_WBItemName	= "WBSRHP";
				break;
				
				case 3:
				_WBItemName	= "WBSSRHP";
				break;
				
				case 4:
				_WBItemName	= "WBURHP";
				break;
				
				default:
				_WBItemName	= "WBLGHP";
				break;
			}
		}else
		{
			switch(m_ActivityBossUI.m_SelectBoss)
			{
				case 0:
				_WBItemName	= "ABNHP";
				break;
				
				case 1:
				_WBItemName	= "ABRHP";
				break;
				
				case 2:
				_WBItemName	= "ABSRHP";
				break;
				
				case 3:
				_WBItemName	= "ABSSRHP";
				break;
				
				case 4:
				_WBItemName	= "ABURHP";
				break;
				
				default:
				_WBItemName	= "ABLGHP";
				break;
			}
		}

		// Damage is truncated to an int and capped at the amount of that item the player holds;
		// 1500.7 damage with 1200 held reports 1200.
		int			_TotalNumber	= Mathf.Min((int)m_TotalDMG, GameServer.ItemList[_WBItemName].AsInt);
		
		//与えたダメージがあったら	なかったらサーバーに残り時間を送っても意味ないので処理的に減らす
		if(m_TotalDMG > 0)
		{
			if(m_WeekOrActivity == 0)
			{
				// The query is stored so that LeftHPReconnect can resend the same request after a
				// failure.
				GameServer.itemQuery(m_LeftHPQuery = new ItemQuery(ItemAction.use, _WBItemName, _TotalNumber), WBLeftHP);			//読み込み						
			}else
			{
				GameServer.itemQuery(m_LeftHPQuery = new ItemQuery(ItemAction.use, _WBItemName, _TotalNumber), ABLeftHP);			//読み込み
			}
		}else 
		{
			//受け取ってもないのに保管しても何もない用にする
		    Loading.Hide();
			// With no damage, no item use is sent and the results are shown at once.
			if(m_WeekOrActivity == 0)
			{
				m_WeekBossResultsUI.OpenUI(m_WBKillinfoJSON,m_TotalDMG,m_WeekBossUI.m_WBBossDate[m_WeekBossUI.m_SelectBoss].BossName,GameServer.ItemList[_WBItemName].AsDouble,m_WeekBossUI.m_WBBossDate[m_WeekBossUI.m_SelectBoss].BossHP,m_WeekBossUI.m_CPMax,m_WeekBossUI.m_UseCP);	//結果報酬を表示
				// cpmax from the reply is stored only after OpenUI has been given the previous
				// m_CPMax.
				m_WeekBossUI.m_CPMax	= m_WBKillinfoJSON["cpInfo"]["cpmax"].AsInt;			//LVが上がっているのかもしれないので入れたが
			}else
			{
				m_WeekBossResultsUI.OpenUI(m_WBKillinfoJSON,m_TotalDMG,m_ActivityBossUI.m_ABBossDate[m_ActivityBossUI.m_SelectBoss].BossName,GameServer.ItemList[_WBItemName].AsDouble,m_ActivityBossUI.m_ABBossDate[m_ActivityBossUI.m_SelectBoss].BossHP,m_ActivityBossUI.m_CPMax,m_ActivityBossUI.m_UseCP);	//結果報酬を表示
				m_ActivityBossUI.m_CPMax	= m_WBKillinfoJSON["cpInfo"]["cpmax"].AsInt;			//LVが上がっているのかもしれないので入れたが
			}
		}
	}
	
	/// <summary>
	/// Reply to the weekly item use. On success the results UI is opened with the item amount read
	/// from GameServer.ItemList after the server answered; on an error LeftHPReconnect receives the
	/// player's choice.
	/// </summary>
	void WBLeftHP(string err, string message) {
		Loading.Hide();
		if(err == null) {	
			//倒したボスに与えた武器ダメージ分の残りのボステキストを表示()
			string				_WBItemName;
			switch(m_WeekBossUI.m_SelectBoss)
			{
				case 0:
				_WBItemName	= "WBNHP";
				break;
				
				case 1:
				_WBItemName	= "WBRHP";
				break;
				
				case 2:
				_WBItemName	= "WBSRHP";
				break;
				
				case 3:
				_WBItemName	= "WBSSRHP";
				break;
				
				case 4:
				_WBItemName	= "WBURHP";
				break;
				
				default:
				_WBItemName	= "WBLGHP";
				break;
			}
			m_WeekBossResultsUI.OpenUI(m_WBKillinfoJSON,m_TotalDMG,m_WeekBossUI.m_WBBossDate[m_WeekBossUI.m_SelectBoss].BossName,GameServer.ItemList[_WBItemName].AsDouble,m_WeekBossUI.m_WBBossDate[m_WeekBossUI.m_SelectBoss].BossHP,m_WeekBossUI.m_CPMax,m_WeekBossUI.m_UseCP);	//結果報酬を表示
			m_WeekBossUI.m_CPMax	= m_WBKillinfoJSON["cpInfo"]["cpmax"].AsInt;			//LVが上がっているのかもしれないので入れたが
		} else {
			ConfirmationWindow.Create(TextLocalization.Language.text("confirmResumeGame"), LeftHPReconnect);
		}
	}

	/// <summary>
	/// Activity counterpart of WBLeftHP, reading m_ActivityBossUI and the AB item names.
	/// </summary>
	void ABLeftHP(string err, string message) {
		Loading.Hide();
		if(err == null) {	
			//倒したボスに与えた武器ダメージ分の残りのボステキストを表示()
			string				_WBItemName;
			switch(m_ActivityBossUI.m_SelectBoss)
			{
				case 0:
				_WBItemName	= "ABNHP";
				break;
				
				case 1:
				_WBItemName	= "ABRHP";
				break;
				
				case 2:
				_WBItemName	= "ABSRHP";
				break;
				
				case 3:
				_WBItemName	= "ABSSRHP";
				break;
				
				case 4:
				_WBItemName	= "ABURHP";
				break;
				
				default:
				_WBItemName	= "ABLGHP";
				break;
			}
			m_WeekBossResultsUI.OpenUI(m_WBKillinfoJSON,m_TotalDMG,m_ActivityBossUI.m_ABBossDate[m_ActivityBossUI.m_SelectBoss].BossName,GameServer.ItemList[_WBItemName].AsDouble,m_ActivityBossUI.m_ABBossDate[m_ActivityBossUI.m_SelectBoss].BossHP,m_ActivityBossUI.m_CPMax,m_ActivityBossUI.m_UseCP);	//結果報酬を表示
			m_ActivityBossUI.m_CPMax	= m_WBKillinfoJSON["cpInfo"]["cpmax"].AsInt;			//LVが上がっているのかもしれないので入れたが
		} else {
			ConfirmationWindow.Create(TextLocalization.Language.text("confirmResumeGame"), LeftHPReconnect);
		}
	}

	/// <summary>
	/// As WBReconnect does for the draw: true sends the item use after the fight again, false exits
	/// the boss scene.
	/// </summary>
	void LeftHPReconnect(bool value) {
		if(!value) {
			OnExitWeekClick(m_WeekBossResultsUI.m_BackBtn);
			return;
		}
		Loading.WaitShow();
		if(m_WeekOrActivity == 0)
		{
			// The stored m_LeftHPQuery is sent again unchanged, to the callback that matches the
			// mode.
			GameServer.itemQuery(m_LeftHPQuery, WBLeftHP);
		}else
		{
			GameServer.itemQuery(m_LeftHPQuery, ABLeftHP);
		}
	}

	/// <summary>
	/// Resends the draw after a failed reply; false exits through OnExitWeekClick instead. A
	/// spawned boss sends its real name, and otherwise "WBnull" goes, the same form
	/// OnGetAwayWeekClick sends.
	/// </summary>
	void WBReconnect(bool value) {
		if(!value) {
			OnExitWeekClick(m_WeekBossResultsUI.m_BackBtn);
			return;
		}
		
		Loading.WaitShow();	
		if(m_WBKill)
		{
			if(m_WeekOrActivity == 0)
			{
				GameServer.weeklyBossQuery(new WeeklyBossQuery(WeeklyBossAction.draw, m_WeekBossUI.m_WBBossDate[m_WeekBossUI.m_SelectBoss].BossName, m_WeekBossUI.m_UseCP), OnKillWeekBoss);			//読み込み
			}else
			{
				GameServer.weeklyBossQuery(new WeeklyBossQuery(WeeklyBossAction.draw, m_ActivityBossUI.m_ABBossDate[m_ActivityBossUI.m_SelectBoss].BossName, m_ActivityBossUI.m_UseCP), OnKillWeekBoss);			//読み込み
			}
		}else
		{
			if(m_WeekOrActivity == 0)
			{
				GameServer.weeklyBossQuery(new WeeklyBossQuery(WeeklyBossAction.draw, "WBnull", m_WeekBossUI.m_UseCP), OnKillWeekBoss);
			}else
			{
				GameServer.weeklyBossQuery(new WeeklyBossQuery(WeeklyBossAction.draw, "WBnull", m_ActivityBossUI.m_UseCP), OnKillWeekBoss);
			}
		}
	}
	/// <summary>
	/// Coroutine for the enemy's escape: after Nigero and a 0.1 s pause, the enemy slides from
	/// where it stood to m_BossExitPos and fades as progress i goes from 0 to 1. Progress grows by
	/// 0.3 × deltaTime per fixed step, about 3.3 s in total, and the enemy is closed at the end.
	/// </summary>
	IEnumerator WBNigeru()
	{
		m_NowBakemono.Nigero();
		
		yield return new WaitForSeconds(0.1f);
		Vector3			_JibunPos	= m_NowBakemono.transform.localPosition;
		for(float i=0; i<=1; i+=Time.deltaTime*0.3f)
		{
			// Checked on every step because the enemy can be destroyed while it moves, for example
			// by ExitWeekBoss.
			if(m_NowBakemono == null) break;
			m_NowBakemono.transform.localPosition		= Vector3.Lerp(_JibunPos,m_BossExitPos.transform.localPosition,i);
			m_NowBakemono.SetSheepAlphaCurve(1-i);
			yield return new WaitForFixedUpdate();
		}
		if(m_NowBakemono != null) m_NowBakemono.Close();
	}

	/// <summary>
	/// Flags are cleared before the draw request so input and the timer stop. The running BossTime
	/// is stopped by name, with its text and any time-over message it was showing.
	/// </summary>
	void OnGetAwayWeekClick(GameObject go) {
		if(m_WeekOrActivityBossScene) {
			// The clicked button is hidden, and the flag cleared next makes any further click do
			// nothing.
			go.SetActive(false);
			
			//プレイヤーのタッチパネル
			m_TouchPanel.SetActive(false);

			m_WeekOrActivityBossScene = false;
			m_WBKill					= false;
			m_isPlayBoss				= false;
			StopBossTime();
			Loading.WaitShow();
			if(m_WeekOrActivity == 0)
			{
				// "WBnull" is always sent here, and because m_WBKill has just been cleared,
				// OnKillWeekBoss takes the escape branch.
				GameServer.weeklyBossQuery(new WeeklyBossQuery(WeeklyBossAction.draw, "WBnull", m_WeekBossUI.m_UseCP), OnKillWeekBoss);
			}else
			{
				GameServer.weeklyBossQuery(new WeeklyBossQuery(WeeklyBossAction.draw, "WBnull", m_ActivityBossUI.m_UseCP), OnKillWeekBoss);
			}

		}
	}
	/// <summary>
	/// Leaves the boss scene and sets the m_isType that NextBakemono receives: 2 when the last
	/// level point has been reached, otherwise 0.
	/// </summary>
	public void OnExitWeekClick(GameObject go) {
		m_isKillPet					= false;
		m_WeekOrActivityBossScene 	= false;
		m_isReward 					= true;

		//プレイヤーのタッチパネル
		m_TouchPanel.SetActive(false);
		m_isPlayBoss				= false;
		
		//次の戦闘に進む最終地点に来た時
		if(m_LevelPoint == m_LevelPointMax)
		{
			//ボスが1体出現するフラグ
			m_isType					= 2;
		}else
		{
			m_isType					= 0;			//0を代入することによってパネルにもトロフィーにも初期化される
		}

		//表示順番
		StartCoroutine(ExitWeekBoss());
	}

	/// <summary>
	/// Coroutine that fades the background to full, tears the boss scene down and restores the
	/// normal UI and pets, starts the next enemy, then fades back in.
	/// </summary>
	IEnumerator ExitWeekBoss()
	{
		//フェードアウト
		float						_color		= Mathf.Min(m_LevelSceneBG.m_Reflective.color.a + Time.deltaTime,1f);
		while(_color != 1)
		{
			_color		= Mathf.Min(m_LevelSceneBG.m_Reflective.color.a+Time.deltaTime,1f);
			m_LevelSceneBG.m_Reflective.color	= new Color(_color,_color,_color,_color);
			yield return new WaitForFixedUpdate();
		}
		//敵の終了処理
		if(m_NowBakemono != null) Destroy(m_NowBakemono.gameObject);

		//結果報酬を閉じる
		m_WeekBossResultsUI.Close();
		
		//UIを表示させて・・・表示物設定に直す
		m_Clontrol.m_BotUI.gameObject.SetActive(true);				//UIの表示
		m_Clontrol.m_DailyBossBtn.SetActive(true);					//デイリークエストのボタン表示
		if(m_RankisStart == 1 && PXSave.instance.ReincarnCount > 0.0) m_Clontrol.m_RankBtn.SetActive(true);	//the rank button hidden on entering
		// The server buff button appears only while server time lies strictly between two dates
		// read from the localization table. Convert.ToDateTime throws if either text is not a
		// parsable date.
		if(GameServer.ServerTime > Convert.ToDateTime(TextLocalization.Language.text("ServerBuffStart")) && GameServer.ServerTime < Convert.ToDateTime(TextLocalization.Language.text("ServerBuffEnd"))) m_Clontrol.m_ServerBuffBtn.SetActive(true);		//サーバーバフのボタン表示
		if((int)m_ItemPetUPWeapon > 0)	m_Clontrol.m_PetWeaponBtn.SetActive(true);	//最後に戦闘したモンスターがアイテムペットの武器を出す時はボタン表示
		m_Clontrol.m_FriendBtn.SetActive(true);						//友達ボタンを表示(ボスが出ている時はショートカットボタンを表示しない)
		m_Clontrol.m_DailyBtn.SetActive(true);						//デイリーボタンを表示(ボスが出ている時はショートカットボタンを表示しない)
		m_Clontrol.m_TrophyBtn.SetActive(true);						//丸ボタンを表示(ボスが出ている時はショートカットボタンを表示しない)
		m_Clontrol.m_LeaderboardBtn.SetActive(true);				//ノーマルボスボタンを表示(ボスが出ている時はショートカットボタンを表示しない)
		m_Clontrol.m_SettingBtn.SetActive(true);					//設定ボタンを表示(ボスが出ている時はショートカットボタンを表示しない)I
		for(int i=0; i<m_Clontrol.m_HeroSkill.Length; i++)			//攻撃枠フレイムを表示
		{
			m_Clontrol.m_HeroSkill[i].SkillOrBuffStop(true);
		}
		m_Clontrol.m_FriendSkill.SkillOrBuffStop(true);
		m_Clontrol.m_GuildSkill.SkillOrBuffStop(true);
		//ペットのフレイムを表示
		for(int i=0; i<m_Pet.Length; i++)
		{
			// States 1 and 2 both open the pet the same way, and state 3 shows a revive countdown.
			// Any other state skips the pet without waiting a frame.
			if((PetForm.GetPetState(i) == 1))		//ペットのフレイムを表示
			{
				m_Pet[i].OpenPet(1);
			}else if((PetForm.GetPetState(i) == 2))		//全部表示
			{
				m_Pet[i].OpenPet(1);
			}else if(PetForm.GetPetState(i) == 3)
			{
				System.DateTime		_reborntime	= Convert.ToDateTime(PetForm.GetRebornTime(i));
				TimeSpan			_all		= _reborntime.Subtract(GameServer.ServerTime);
				// Hours, minutes and seconds are shown without zero padding, and Hours leaves out
				// whole days: 1 h 5 min 9 s shows "1:5:9", and 26 hours left shows 2.
				int					_hh			= _all.Hours;
				int					_mm			= _all.Minutes;
				int					_ss			= _all.Seconds;
				m_Clontrol.m_SummonPetField.m_Item[i].SetItem(PetForm.GetLv(i), PetForm.GetPetState(i),PetForm.GetEvolution(i));		//そのキャラを復活メーターに変える
				m_Clontrol.m_SummonPetField.m_Item[i].m_BtnText.text 	= _hh + ":" + _mm + ":" + _ss;		//表示文字選定
				// Every pet in state 3 starts its own RebornPet coroutine.
				StartCoroutine( RebornPet() );
			}else
			{
				continue;
			}
			 
			yield return new WaitForEndOfFrame();
		}

		//バケモノの終了処理
		if(m_NowBakemono != null) m_NowBakemono.Close();
		
		// The boss button comes back only when the save data records a killed boss.
		if(PXSave.instance.IsKillBoss)
		{
			m_Clontrol.m_BossBut.SetActive(true);
		}


		// The level shown is one more than the saved level. With m_isType 2, a shown level that is
		// a multiple of 5 gets the POWER label and any other gets MINI; a saved level of 9 shows
		// 10, so POWER.
		int 	_level	 = PXSave.instance.NowLevel + 1;				//今レベル
		if(m_isType != 2)
		{
			m_Clontrol.m_LevelPointLabel.text 		= m_LevelPoint +" / "+m_LevelPointMax;
			m_Clontrol.m_LevelLabel.text			= _level.ToString();
		}else
		{
			if(m_isType == 2 && _level%5 != 0)
			{
				m_Clontrol.m_LevelPointLabel.text 		= "BOSS";
				m_Clontrol.m_LevelLabel.text			= "MINI";
			}else if(m_isType == 2 && _level%5 == 0)
			{
				m_Clontrol.m_LevelPointLabel.text 		= "BOSS";
				m_Clontrol.m_LevelLabel.text			= "POWER";
			}
			
		}
		// The next enemy is started before the fade-in, so it appears while the screen clears.
		StartCoroutine(NextBakemono(m_isType));

		//フェードイン
		while(_color != 0)
		{
			// Alpha drops by deltaTime per fixed step and is floored at 0, so the loop ends
			// exactly at 0.
			_color			= Mathf.Max(m_LevelSceneBG.m_Reflective.color.a - Time.deltaTime,0f);
			m_LevelSceneBG.m_Reflective.color	= new Color(_color,_color,_color,_color);
			yield return new WaitForFixedUpdate();
		}

		// The reward display and BeforeReportBattle run only after the fade-in has finished.
		StartCoroutine(FlyRewardShow());														//フレイ表示			
		BeforeReportBattle();																	//起点の書き換え		
	}

	void OnEnterDailyClick(GameObject i_go) {
		// LoadDailyBossScene is handed to GameServer.Internetconnection as a callback and is not
		// called directly.
		GameServer.Internetconnection(LoadDailyBossScene);
	}

	void LoadDailyBossScene() {
		// Runs only when no daily, weekly or activity boss scene is active, so repeated calls do
		// not start a second EnterDailyBoss.
		if(!m_DailyBossScene && !m_WeekOrActivityBossScene)
		{
			//スライド攻撃ファイナライズ
			if((int)m_NewAttackSlideEffectMax > 0)
			{
				// The same slide-attack cleanup that EnterWeekBoss performs.
				NewAttackSlideEffect _newAttackEffect = ObjectPool.instance.GetObj<NewAttackSlideEffect>("SlideAttack1");
				_newAttackEffect.Close();
				
				m_NewAttackSlideEffectMax = 0;
				m_NewAttackSlideShowTime  = 0;
			}
			m_isType = 2;				//デイリーボスのタイヤ出現フラグ
			m_isPlayBoss = false;
			// The flag is set before the coroutine starts, which makes the guard above reject
			// later calls.
			m_DailyBossScene = true;
			m_TouchPanel.SetActive(false);
			m_Clontrol.m_BossBut.SetActive(false);
			m_Clontrol.m_BakemonoHPUI.SetActive(false);
			m_DailyBossUI.transform.parent.gameObject.SetActive(false);					//ボスクエストのUIを閉じる
			
			StartCoroutine(EnterDailyBoss(m_isType));
		}
	}
}
