/*
 * Runs a chain of tutorial missions indexed into NewAtvice.TeachTrophy. Open fills the message
 * panel for one mission and sets the collect button to collected, collectable or locked. For a
 * mission not yet achieved it also runs that mission's check in SetState. Collect sends the trophy
 * name to the game server; on success OnCollect records and announces the reward and opens the
 * next mission, so the panel walks forward one index per collection.
 */
using UnityEngine;
using System.Collections;

public class TeachTask : MonoBehaviour {


	public static TeachTask instance;

	public GameObject m_UIMaskObj;

	public GameObject m_MessageObj;

	public GameObject m_CloseBtn;
	public GameObject m_CollectBtn;

	public UILabel m_CollectBtnTxt;

	public UILabel m_MissonNameTxt;

	public UILabel m_MissonMessage;

	private int m_MissionIdx;

	private GFXS m_Finger;

	void Awake(){
		instance = this;
	}

	/// <summary>
	/// Static but works through instance, so Awake must have run first; the pooled finger pointer
	/// is fetched once and reused.
	/// </summary>
	public static void Open(string i_MissionName, int i_MissionIdx){

		if(instance.m_Finger == null){
			instance.m_Finger = ObjectPool.instance.GetObj<GFXS>("Finger");
		}

		instance.m_MissionIdx = i_MissionIdx;

		instance.m_MissonNameTxt.text = TextLocalization.Language.text(i_MissionName);
		// An already achieved mission shows the shared M8000Msg text instead of its own message.
		instance.m_MissonMessage.text = !NewAtvice.TeachTrophy[instance.m_MissionIdx].achieved ?TextLocalization.Language.text(i_MissionName+"Msg") : TextLocalization.Language.text("M8000Msg");
	
		instance.CheckBtn();
		instance.m_Finger.SetClose();
		
		instance.m_MessageObj.SetActive(true);

		if(!NewAtvice.TeachTrophy[instance.m_MissionIdx].achieved){
			instance.SetState();
		}
	}

	private void SetState(){
		
		// Case 0 starts the finger guide, and cases 1 and 2 do nothing here. Cases 3 to 7 advance
		// TeachProgress to the index plus one and call BeforeReportBattle once their condition
		// holds.
		switch(m_MissionIdx ){
			case 0:
				StartCoroutine(Step1());
				break;
			case 1:
				
				break;
			case 2:

				break;
			case 3:

				Loading.WaitShow();
				for(int i=0;i<NewAtvice.Daily.Length;i++){
					// Only the first collected daily entry matters: the loop breaks there whether
					// or not the progress condition passes.
					if(NewAtvice.Daily[i].collected){
						if(NewAtvice.TeachTrophy[2].collected && !NewAtvice.TeachTrophy[3].achieved){
							PXSave.instance.TeachProgress = 4;
							PxTapGameControl.instance.BeforeReportBattle();
						}
						break;
					}
				}
				Loading.Hide();
				break;
			case 4:
				
				Loading.WaitShow();
				for(int i=0;i<NewAtvice.Trophy.Length;i++){
					if(NewAtvice.Trophy[i].collected){
						if(NewAtvice.TeachTrophy[3].collected  && !NewAtvice.TeachTrophy[4].achieved){
							PXSave.instance.TeachProgress = 5;
							PxTapGameControl.instance.BeforeReportBattle();
						}
						break;
					}
				}
				Loading.Hide();
				break;
			case 5:
				
				Loading.WaitShow();
				// Each of cases 5 to 7 requires the previous mission collected and this one not
				// yet achieved, plus its own game condition.
				if(EquipmentForm.instance.m_EMAllLv >0 &&NewAtvice.TeachTrophy[4].collected  && !NewAtvice.TeachTrophy[5].achieved){
					PXSave.instance.TeachProgress = 6;
					PxTapGameControl.instance.BeforeReportBattle();
				}
				Loading.Hide();
				break;
			case 6:
				
				Loading.WaitShow();
				if(ArtifactForm.instance.GetAFHaveCount()>0 &&NewAtvice.TeachTrophy[5].collected  && !NewAtvice.TeachTrophy[6].achieved){
					PXSave.instance.TeachProgress = 7;
					PxTapGameControl.instance.BeforeReportBattle();
				}
				Loading.Hide();
				break;
			case 7:
				
				Loading.WaitShow();
				if(PXSave.instance.ReincarnCount >0 &&NewAtvice.TeachTrophy[6].collected  && !NewAtvice.TeachTrophy[7].achieved){
					PXSave.instance.TeachProgress = 8;
					PxTapGameControl.instance.BeforeReportBattle();
				}
				Loading.Hide();
				break;
			
			default:
				break;
		}


	}

	private void CheckBtn(){
		// Collected disables the button and shows close. Achieved enables collecting and hides
		// close. Otherwise the button is greyed to 0.8 and disabled.
		if(NewAtvice.TeachTrophy[m_MissionIdx].collected){
			m_CollectBtn.GetComponent<BoxCollider>().enabled = false;
			NguiUtil.SetColor(m_CollectBtn.GetComponent<UISprite>(), new Color(1,1,1,1));
			NguiUtil.SetColor(m_CollectBtnTxt, new Color(1,1,1,1));
			m_CollectBtnTxt.text = TextLocalization.Language.text("collected");
			m_CloseBtn.SetActive(true);
		}else if(NewAtvice.TeachTrophy[m_MissionIdx].achieved){
			m_CollectBtn.GetComponent<BoxCollider>().enabled = true;
			NguiUtil.SetColor(m_CollectBtn.GetComponent<UISprite>(), new Color(1,1,1,1));
			NguiUtil.SetColor(m_CollectBtnTxt, new Color(1,1,1,1));
			m_CollectBtnTxt.text = TextLocalization.Language.text("collect");
			m_CloseBtn.SetActive(false);
		}else{
			m_CollectBtn.GetComponent<BoxCollider>().enabled = false;
			NguiUtil.SetColor(m_CollectBtn.GetComponent<UISprite>(), new Color(0.8f,0.8f,0.8f,1));
			NguiUtil.SetColor(m_CollectBtnTxt, new Color(0.8f,0.8f,0.8f,1));
			m_CollectBtnTxt.text = TextLocalization.Language.text("notcollect");
			m_CloseBtn.SetActive(true);
		}

	}

	private IEnumerator Step1(){
		// Waits until the message panel is hidden, then shows the mask and points the finger at
		// the current PxTapGameControl.m_NowBakemono.
		yield return new WaitWhile(()=>m_MessageObj.activeInHierarchy);

		m_UIMaskObj.SetActive(true);

		m_Finger.SetOpen(PxTapGameControl.instance.m_NowBakemono.transform.position);
		
	}

	public void Collect(){
		Loading.WaitShow();
		ZallaDexLogin.GameServer.trophyQuery(NewAtvice.TeachTrophy[m_MissionIdx].TrophyName, OnCollect);
	}

	private void OnCollect(string error,string message){
		Loading.Hide();
		// A non-null error only hides the loading indicator; nothing is marked collected.
		if(error == null){
			NewAtvice.TeachTrophy[m_MissionIdx].collected = true;
			ZallaDexLogin.Reward reward = NewAtvice.TeachTrophy[m_MissionIdx].reward;
			DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Get");
			// Currency rewards are credited through PXSave.earnCurrency; other rewards are only
			// announced by name here.
			if( reward.rewardType == (int)RewardType.CURRENCY ){
				PXSave.earnCurrency((InGameCurrency)reward.rewardEnum,reward.amount);
				TextEffect.Notice(TextLocalization.Language.text("earn")+' '+reward.amount.ToString("N0")+ ' '+TextLocalization.Language.text(CheckinTab.currencyString[reward.rewardEnum]));
			}else{
				TextEffect.Notice(TextLocalization.Language.text("earn")+" "+TextLocalization.Language.text(reward.item));
			}

			m_Finger.SetClose();
			m_UIMaskObj.SetActive(false);
			// Indices 0 to 7 open mission index plus one, so TeachTrophy needs at least nine
			// entries; any higher index closes the panel.
			if(m_MissionIdx == 0){
				Open(NewAtvice.TeachTrophy[m_MissionIdx+1].TrophyName, m_MissionIdx+1);
			}else 	if(m_MissionIdx == 1){
				Open(NewAtvice.TeachTrophy[m_MissionIdx+1].TrophyName, m_MissionIdx+1);
			}else 	if(m_MissionIdx == 2){
				Open(NewAtvice.TeachTrophy[m_MissionIdx+1].TrophyName, m_MissionIdx+1);
			}else 	if(m_MissionIdx == 3){
				Open(NewAtvice.TeachTrophy[m_MissionIdx+1].TrophyName, m_MissionIdx+1);
			}else 	if(m_MissionIdx == 4){
				Open(NewAtvice.TeachTrophy[m_MissionIdx+1].TrophyName, m_MissionIdx+1);
			}else 	if(m_MissionIdx == 5){
				Open(NewAtvice.TeachTrophy[m_MissionIdx+1].TrophyName, m_MissionIdx+1);
			}else 	if(m_MissionIdx == 6){
				Open(NewAtvice.TeachTrophy[m_MissionIdx+1].TrophyName, m_MissionIdx+1);
			}else 	if(m_MissionIdx == 7){
				Open(NewAtvice.TeachTrophy[m_MissionIdx+1].TrophyName, m_MissionIdx+1);
			}else{
				m_MessageObj.SetActive(false);
			}

		}
	}
}
