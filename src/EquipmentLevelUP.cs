/*
 * Runs the panel where points are reallocated in one of three pools on EquipmentForm.instance:
 * type 0 uses m_AFPoints, type 1 m_SkillPoints and any other type m_EMPoints. OpenUI stores the
 * type and builds one row per eligible entry, filling the template m_Item first and cloning it
 * under m_Parent for the rest. It also allocates the shared pending buffer m_NewValue and starts a
 * coroutine that counts down the pool's reset cooldown. Saving adds the pending values into the
 * pool, and resetting zeroes the pool, free once the cooldown has passed or for gems before then.
 * Each of these paths saves, refreshes the game UI, then rebuilds the panel with CloseUI followed
 * by OpenUI.
 */
using UnityEngine;
using System.Collections;
using ZallaDexLogin;
using DarkTonic.MasterAudio;

public class EquipmentLevelUP : MonoBehaviour {
	
	/// <summary>
	/// OpenUI overwrites this on every open: 50 for type 0, otherwise 10.
	/// </summary>
	public GameSecurity.safeInt m_ResetGem = 10;
	public EquipmentLevelUPItem m_Item;
	
	/// <summary>
	/// Clones only; the template is the first row, so clone n sits at index n-1. Unfilled slots
	/// stay null.
	/// </summary>
	private EquipmentLevelUPItem[] m_Items;
	public Transform m_Parent;
	public UILabel m_Title;
	public UILabel m_TimeTxt;
	public GameObject m_ResetBtn;
	public GameObject m_SetBtn;
	public GameObject m_CloseBtn;
	/// <summary>
	/// Rows built so far during OpenUI; while it is 0, the next row goes to the template.
	/// </summary>
	private int m_idx;
	/// <summary>
	/// The handlers index m_ResetTime with this value, so OpenUI must run before any button is
	/// used.
	/// </summary>
	private int m_Type = -1;
	
	void Start() {
		UIEventListener.Get(m_ResetBtn).onClick = OnReset;
		UIEventListener.Get(m_SetBtn).onClick = OnSet;
		UIEventListener.Get(m_CloseBtn).onClick = OnClose;
	}
	
	private void OnSet(GameObject go) {
		Loading.WaitShow();
		// IsGoSave is handed over as the callback, and it is IsGoSave that hides the loading
		// overlay.
		GameServer.Internetconnection(IsGoSave);
	}
	private void IsGoSave() {
		// With a pending total of zero, the points and the 12-hour cooldown are left alone. The
		// save and the rebuild below still run.
		int newPoints = 0;
		for (int i=0;i<EquipmentForm.instance.m_NewValue.Length;i++) {
			newPoints+=EquipmentForm.instance.m_NewValue[i];
		}
		if (newPoints>0) {
			// Stored as text and parsed back with Convert.ToDateTime; a save at 10:00 server time
			// blocks a free reset until 22:00.
			EquipmentForm.instance.m_ResetTime[m_Type] = GameServer.ServerTime.AddHours(12).ToString();
			for (int i=0;i<EquipmentForm.instance.m_NewValue.Length;i++) {
				// Pending slot i adds into the same index of the pool, so the pool must be at
				// least as long as m_NewValue.
				if (m_Type==0) {
					EquipmentForm.instance.m_AFPoints[i]+=EquipmentForm.instance.m_NewValue[i];
				} else if (m_Type==1) {
					EquipmentForm.instance.m_SkillPoints[i]+=EquipmentForm.instance.m_NewValue[i];
				} else {
					EquipmentForm.instance.m_EMPoints[i]+=EquipmentForm.instance.m_NewValue[i];
				}
			}
		}
		// Artifact rows are refreshed and SetEMAby recomputed whichever pool was edited.
		for (int i=0;i<ArtifactForm.instance.m_AFHaveCount;i++) {
			PxTapGameControl.instance.m_Clontrol.m_ArtifactField.m_AFItem[i].SetLevelUP();
		}
		EquipmentForm.SetEMAby();
		
		PxTapGameControl.instance.BeforeReportBattle();
		PXSave.save(true);
		PxTapGameControl.instance.UIUpdateNOW();			
		Loading.Hide();
		MasterAudio.PlaySoundAndForget("Tapsave");
		TextEffect.Notice(TextLocalization.Language.text("save"));

		// The rebuild destroys the clones, and OpenUI allocates a fresh m_NewValue, which clears
		// the values just applied. Deactivation also stops the running countdown, so only one runs
		// afterwards.
		CloseUI();
		OpenUI(m_Type);
	}
	
	private void OnReset(GameObject go) {
		// During the cooldown a reset needs confirmation and m_ResetGem gems, and Reset receives
		// the answer. Once the cooldown has passed, the reset is free and immediate.
		if (GameServer.ServerTime<System.Convert.ToDateTime(EquipmentForm.instance.m_ResetTime[m_Type])) {
			ConfirmationWindow.Create(TextLocalization.Language.text("EMtxt031"),new ItemCost(InGameCurrency.gem,m_ResetGem),Reset);
		} else {
			Loading.WaitShow();
			if (m_Type==0) {
				for (int i=0;i<EquipmentForm.instance.m_AFPoints.Length;i++) {
					EquipmentForm.instance.m_AFPoints[i]=0;
				}	
			} else if (m_Type==1) {
				for (int i=0;i<EquipmentForm.instance.m_SkillPoints.Length;i++) {
					EquipmentForm.instance.m_SkillPoints[i]=0;
				}	
			} else {
				for (int i=0;i<EquipmentForm.instance.m_EMPoints.Length;i++) {
					EquipmentForm.instance.m_EMPoints[i]=0;
				}	
			}
			// Setting the time to now ends the countdown, so further resets stay free until a save
			// sets a new cooldown.
			EquipmentForm.instance.m_ResetTime[m_Type]=GameServer.ServerTime.ToString();
			PxTapGameControl.instance.BeforeReportBattle();
			PXSave.save(true);
			PxTapGameControl.instance.UIUpdateNOW();
			Loading.Hide();
			CloseUI();
			OpenUI(m_Type);
		}
	}
	
	private void Reset(bool value) {
		if (value) {
			Loading.WaitShow();
			// Without enough gems, nothing is paid or cleared; the overlay is hidden and a notice
			// is shown.
			if (PXSave.canAfford(new ItemCost(InGameCurrency.gem,m_ResetGem))) {
				PXSave.pay(InGameCurrency.gem,m_ResetGem);
				// Reports the gem spend, with NowUpdateUI as the callback.
				GameServer.statsQuery(new StatsQuery(StatsAction.spend,"gem",m_ResetGem), PxTapGameControl.instance.NowUpdateUI);
				
				if (m_Type==0) {
					for (int i=0;i<EquipmentForm.instance.m_AFPoints.Length;i++) {
						EquipmentForm.instance.m_AFPoints[i]=0;
					}	
				} else if (m_Type==1) {
					for (int i=0;i<EquipmentForm.instance.m_SkillPoints.Length;i++) {
						EquipmentForm.instance.m_SkillPoints[i]=0;
					}	
				} else {
					for (int i=0;i<EquipmentForm.instance.m_EMPoints.Length;i++) {
						EquipmentForm.instance.m_EMPoints[i]=0;
					}	
				}
				EquipmentForm.instance.m_ResetTime[m_Type]=GameServer.ServerTime.ToString();
				PxTapGameControl.instance.BeforeReportBattle();
				PXSave.save(true);
				PxTapGameControl.instance.UIUpdateNOW();
				Loading.Hide();
				CloseUI();
				OpenUI(m_Type);
			} else {
				Loading.Hide();
				TextEffect.Notice(TextLocalization.Language.text("cannotAffordGem"));
			}
		}
	}
	
	public void OpenUI(int i_Type) {
		m_Type=i_Type;
		m_idx=0;
		// The cost is set before any handler can use it.
		m_ResetGem=(i_Type==0)?50:10;
		m_TimeTxt.text =(GameServer.ServerTime<System.Convert.ToDateTime(EquipmentForm.instance.m_ResetTime[m_Type]))?System.Convert.ToDateTime(EquipmentForm.instance.m_ResetTime[m_Type]).Subtract(GameServer.ServerTime).ToString():TextLocalization.Language.text("waitAction") + " --:--:--" ;
		m_Item.gameObject.SetActive(false);
		if (i_Type==0 ) {//유물
			m_Title.text = TextLocalization.Language.text("EMtxt020");
			if (ArtifactForm.instance.GetAFHaveCount()>0) {
				// The template takes the first row, so the array holds one fewer than the owned
				// count.
				m_Items = new EquipmentLevelUPItem[ArtifactForm.instance.GetAFHaveCount()-1];
				for (int i=0;i<ArtifactForm.instance.GetAFHaveCount();i++) {
					// An artifact qualifies when field 3 of its data, found through field 0 of the
					// owned record, parses above 9000.
					if (int.Parse(ArtifactForm.instance.GetAFData(int.Parse(ArtifactForm.instance.GetAFHave(i,0)),3))>9000) {//Pet유물이 아님
						if (m_idx==0) {
							m_Item.SetItem(m_Type,i);
						} else {
							m_Items[m_idx-1]=Instantiate(m_Item,m_Parent);
							m_Items[m_idx-1].transform.localScale = new Vector3(1,1,1);
							m_Items[m_idx-1].SetItem(m_Type,i);
						}
					}
					m_idx++;
				}
			} else {
				// With no artifacts, a one-slot array and m_idx 1 keep CloseUI and the m_NewValue
				// length valid.
				m_Items = new EquipmentLevelUPItem[1];
				m_idx=1;
			}
			EquipmentForm.instance.m_NewValue=new GameSecurity.safeInt[m_idx];
		} else if (i_Type==1) {//스킬
			m_Title.text = TextLocalization.Language.text("EMtxt022");
			m_Items = new EquipmentLevelUPItem[HeroSkillForm.instance.m_SkillState.Length-1];
			for (int i=0;i<HeroSkillForm.instance.m_SkillLv.Length;i++) {
				// Only skills with a level above 0 get a row.
				if (HeroSkillForm.instance.m_SkillLv[i]>0) {
					if (m_idx==0) {
						m_Item.SetItem(m_Type,i);
					} else {
						m_Items[m_idx-1]=Instantiate(m_Item,m_Parent);
						m_Items[m_idx-1].transform.localScale = new Vector3(1,1,1);
						m_Items[m_idx-1].SetItem(m_Type,i);
					}
					m_idx++;
				}
			}
			// Pending points are indexed by skill slot, as the rows and IsGoSave read them, so the
			// buffer covers every slot and not just the learned ones.
			EquipmentForm.instance.m_NewValue=new GameSecurity.safeInt[HeroSkillForm.instance.m_SkillLv.Length];
		} else {//EM
			m_Title.text = TextLocalization.Language.text("EMtxt024");
			// Types 2 and 3 count one fewer because their rows start at j=1. For quantities
			// 3,2,4,1,0,0 that gives 3+2+3+0+0+0 = 8; the template takes one row, so one array
			// slot stays null.
			int rowCount=0;
			int[] typeOffset = new int[6] {0,26,34,43,50,54};//타입에 따른 카운터 넘버
			for (int i=0;i<6;i++) {//타입따른 소유갯수 확인
				if (i==2 || i==3) {
					rowCount+=EquipmentForm.GetEMQuantity(i)-1;
				} else {
					rowCount+=EquipmentForm.GetEMQuantity(i);
				}
			}
			if (rowCount==0) {
				m_Items = new EquipmentLevelUPItem[1];
			} else {
				m_Items = new EquipmentLevelUPItem[rowCount];
			}
			for (int i=0;i<6;i++) {//타입별로 생성
				// With at most one entry, types 2 and 3 have no rows, because entry 0 never gets
				// one.
				if ((i==2 || i==3) && EquipmentForm.GetEMQuantity(i)<=1) {
					continue;
				}
				if (EquipmentForm.GetEMQuantity(i)>0) {
					if (i==0) {//회피/소지금
						for (int j=0;j<EquipmentForm.GetEMQuantity(i);j++) {
							if (m_idx==0) {
								// The row index is the entry plus its type offset, so the third
								// type-1 entry is 2+26 = 28, the same m_EMPoints slot SetAby
								// reads.
								m_Item.SetItem(m_Type,j+typeOffset[i]);
							} else {
								m_Items[m_idx-1]=Instantiate(m_Item,m_Parent);
								m_Items[m_idx-1].transform.localScale = new Vector3(1,1,1);
								m_Items[m_idx-1].SetItem(m_Type,j+typeOffset[i]);
							}
							m_idx++;
						}
					} else if (i==1) {//공격력
						for (int j=0;j<EquipmentForm.GetEMQuantity(i);j++) {
							if (m_idx==0) {
								m_Item.SetItem(m_Type,j+typeOffset[i]);
							} else {
								m_Items[m_idx-1]=Instantiate(m_Item,m_Parent);
								m_Items[m_idx-1].transform.localScale = new Vector3(1,1,1);
								m_Items[m_idx-1].SetItem(m_Type,j+typeOffset[i]);
							}
							m_idx++;
						}
					} else if (i==2) {//스킬
						for (int j=1;j<EquipmentForm.GetEMQuantity(i);j++) {
							if (m_idx==0) {
								m_Item.SetItem(m_Type,j+typeOffset[i]);
							} else {
								m_Items[m_idx-1]=Instantiate(m_Item,m_Parent);
								m_Items[m_idx-1].transform.localScale = new Vector3(1,1,1);
								m_Items[m_idx-1].SetItem(m_Type,j+typeOffset[i]);
							}
							m_idx++;
						}
					}  else if (i==3) {
						for (int j=1;j<EquipmentForm.GetEMQuantity(i);j++) {
							if (m_idx==0) {
								m_Item.SetItem(m_Type,j+typeOffset[i]);
							} else {
								m_Items[m_idx-1]=Instantiate(m_Item,m_Parent);
								m_Items[m_idx-1].transform.localScale = new Vector3(1,1,1);
								m_Items[m_idx-1].SetItem(m_Type,j+typeOffset[i]);
							}
							m_idx++;
						}
					} else if (i==4) {//펫
						for (int j=0;j<EquipmentForm.GetEMQuantity(i);j++) {
							if (m_idx==0) {
								m_Item.SetItem(m_Type,j+typeOffset[i]);
							} else {
								m_Items[m_idx-1]=Instantiate(m_Item,m_Parent);
								m_Items[m_idx-1].transform.localScale = new Vector3(1,1,1);
								m_Items[m_idx-1].SetItem(m_Type,j+typeOffset[i]);
							}
							m_idx++;
						}
					}else if (i==5) {
						for (int j=0;j<EquipmentForm.GetEMQuantity(i);j++) {
							if (m_idx==0) {
								m_Item.SetItem(m_Type,j+typeOffset[i]);
							} else {
								m_Items[m_idx-1]=Instantiate(m_Item,m_Parent);
								m_Items[m_idx-1].transform.localScale = new Vector3(1,1,1);
								m_Items[m_idx-1].SetItem(m_Type,j+typeOffset[i]);
							}
							m_idx++;
						}
					}
				}
			}
			// A fixed length, indexed by the same offset-based row numbers that SetItem receives.
			EquipmentForm.instance.m_NewValue=new GameSecurity.safeInt[63];
		}
		// Enabling the parent's UIGrid lets it arrange the newly cloned rows.
		m_Parent.GetComponent<UIGrid>().enabled=true;
		gameObject.SetActive(true);
		StartCoroutine(ResetTime());
	}
	
	/// <summary>
	/// Refreshes the label once a second and stops itself once the server time reaches the stored
	/// reset time.
	/// </summary>
	IEnumerator ResetTime()  {
		while(true) {
			if (GameServer.ServerTime<System.Convert.ToDateTime(EquipmentForm.instance.m_ResetTime[m_Type])) {
				m_TimeTxt.text = TextLocalization.Language.text("waitAction")+System.Convert.ToDateTime(EquipmentForm.instance.m_ResetTime[m_Type]).Subtract(GameServer.ServerTime).ToString();
			} else {
				m_TimeTxt.text = TextLocalization.Language.text("waitAction") + " --:--:--";
				break;
			}
			yield return new WaitForSeconds(1);
		}
	}
	public void CloseUI() {
		// Only clones are destroyed, and null slots are skipped; the template is kept for the next
		// OpenUI.
		for (int i=0;i<m_Items.Length;i++) {
			if (m_Items[i] != null) {
				Destroy(m_Items[i].gameObject);
			}
		}
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Closing only hides the panel; the pending values stay in m_NewValue until the next OpenUI
	/// replaces it.
	/// </summary>
	private void OnClose(GameObject go) {
		CloseUI();
	}
}
