// The host's scene: the game's objects built in code, as the engine's scene file would hold them
// (engine scenes are not written). Each scene component gets an object named after its class; a
// component's still-empty serialized fields are filled with blank objects named after the field
// (children of the component's object), arrays with the lengths that the code indexes; a field whose
// type is a component of the game's own links to the one object of that type. The same rule builds
// the Resources prefabs. What NGUI's inspector wires (button calls, the panels' objects) is in Wire.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Scene
{
	// The scene's top objects, in the order their Awake runs (forms before the panels and the controllers that read them).
	static readonly Type[] Roots = {
		typeof(HeroForm), typeof(ArtifactForm), typeof(SoulEquipmentForm), typeof(PetForm), typeof(HeroSkillForm),
		typeof(EquipmentForm), typeof(OtherSkillForm), typeof(MjGameControl), typeof(ObjectPool), typeof(Loading),
		typeof(TextEffect), typeof(ConfirmationWindow), typeof(FloatTextPanel), typeof(SprayCGValue), typeof(WoolControl),
		typeof(MovePath), typeof(EquipmentEran), typeof(UI_Control), typeof(PXHUD), typeof(CheckinTab), typeof(TeachTask),
		typeof(DailyPanel), typeof(TrophyPanel), typeof(GuildControl), typeof(LeaderBoardController), typeof(SysSettingPanel),
		typeof(BugReportController), typeof(ExistFriendPanel), typeof(SendMail), typeof(AllStatistics), typeof(NewAttackItem),
		typeof(ServerBuffActivity), typeof(VIPButt), typeof(PetWeapon), typeof(RankButton),
		typeof(URLOpenButton), typeof(ButtonSave), typeof(VideoSwitch), typeof(PxTapGameControl), typeof(MjLogin), typeof(PXInit),
	};

	// NGUI and engine component types: every field of these is its own blank object, never a shared one.
	static readonly HashSet<string> Plain = new HashSet<string> {
		"UILabel", "UISprite", "UIBasicSprite", "UIWidget", "UIButton", "UIEventListener", "UIGrid", "UITable", "UIScrollView",
		"UIPanel", "UIInput", "UIProgressBar", "UISlider", "UITexture", "UITextList", "UIPopupList", "UITooltip", "UICamera",
	};

	// Game types that are rows of a list: each field of such a type is an object of its own, never the shared one.
	static readonly HashSet<string> Rows = new HashSet<string> {
		"SoulEquipmentItem",
	};

	// Array lengths that the code indexes ("Class.field"); other arrays get one element.
	static readonly Dictionary<string, int> Lengths = new Dictionary<string, int> {
		{ "ArtifactField.m_AFItem", 30 }, { "ArtifactShow.m_AFIconObj", 30 }, { "CharacterSkillField.m_HeroSkillItem", 6 },
		{ "UI_Control.m_HeroSkill", 6 }, { "SummonPetField.m_Item", 33 }, { "PetWeapon.m_PetSprite", 33 }, { "PetWeapon.m_Quantity", 33 },
		{ "PetItem.m_SkillSprite", 8 }, { "HeroSkill.m_BuffIcon", 5 }, { "HeroSkill.m_BuffSkill", 5 }, { "HeroSkill.m_BuffTimeTxt", 5 },
		{ "NewAttackItem.m_ItemBtns", 3 }, { "NewAttackItem.m_ItemBtnLock", 3 }, { "PxTapGameControl.m_BossBirthPos", 2 },
		{ "PxTapGameControl.m_FlyReward", 2 }, { "ServerBuffActivity.m_BuffTxt", 3 }, { "ServerBuffActivity.m_Item", 3 },
		{ "EquipmentShop.m_Item", 8 }, { "EarnEquipment.m_Item", 12 }, { "FloatTextPanel.m_DmgColors", 9 },
		{ "HeroEquipmentStock.m_EqBtn", 6 }, { "TrophyButt.TaskProgress", 5 }, { "DailyButt.MissonProgress", 5 },
		{ "UI_Control.m_BakemonoNewAttackUI", 3 }, { "DailyBossTask.buttons", 7 }, { "OtherItemField.m_Item", 7 }, { "ActivityBossPanel.m_ABBossDate", 6 }, { "WeekBossPanel.m_WBBossDate", 6 },
		{ "AFBuyItem.m_AFItem", 30 },
		{ "HeroSoulEquipmentStock.m_PageSwitchBtn", 4 }, { "HeroSoulEquipmentStock.m_DailyNewSolEmItems", 0 }, { "HeroSoulEquipmentStock.m_SolEmItems", 0 },
	};

	// Fields and arrays that hold the same objects as another component's field ("Class.field").
	static readonly Dictionary<string, string> SameAs = new Dictionary<string, string> {
		{ "AFBuyItem.m_AFItem", "ArtifactField.m_AFItem" }, { "FlyReward.m_HeroSkill", "UI_Control.m_HeroSkill" },
		{ "PXHUD.m_CoinLabel", "UI_Control.m_MoneyLabel" }, { "PXHUD.m_GemLabel", "UI_Control.m_GemLabel" },
		{ "PXHUD.m_CrystalLabel", "UI_Control.m_AFLabel" }, { "PXHUD.m_CheckinPanel", "CheckinTab" },
		{ "ArtifactField.m_AFItem", "AFBuyItem.m_AFItem" },
		{ "FriendButt.m_ManagerPanel", "ExistFriendPanel" }, { "ExistFriendPanel.sendMail", "SendMail" },
		{ "RankState.m_RankPanel", "LeaderBoardController" },
		{ "TrophyPanel.panelTrans", "TrophyPanel.myPanel" }, { "ExistFriendPanel.panelTrans", "ExistFriendPanel.myPanel" }, { "GuildListPanel.panelTrans", "GuildListPanel.myPanel" },
	};

	// Fields that the game sets itself at run time (or that stay empty in the scene): left as they are.
	static readonly HashSet<string> Runtime = new HashSet<string> {
		"PxTapGameControl.m_NowBakemono", "PxTapGameControl.m_NotKillBoss", "PxTapGameControl.m_Pet",
	};

	// Objects of the scene that start hidden: the panels that a button or the code opens.
	static readonly HashSet<string> Hidden = new HashSet<string> {
		"CheckinTab", "DailyPanel", "TrophyPanel", "GuildControl", "LeaderBoardController", "SysSettingPanel", "BugReportController",
		"ExistFriendPanel", "SendMail", "AllStatistics", "ServerBuffActivity", "VIPButt", "PetWeapon",
		"PXInit.offlineAlert", "PXInit.oldVerAlert", "PXInit.passPanel", "PXInit.checkPanel", "PxTapGameControl.DailyBossPanel",
		"PxTapGameControl.m_WeekBossUI", "PxTapGameControl.m_ActivityBossUI", "PxTapGameControl.m_WeekBossResultsUI",
		"PxTapGameControl.m_RewardPanelUI", "SprayCGValue.m_CoinObj", "SprayCGValue.m_GemObj", "SprayCGValue.m_AFObj",
		"SummonPetField.m_Item", "EquipmentField.m_EmShopUI", "EquipmentField.m_EmStockUI", "EquipmentField.m_SolEmStockUI",
		"AFBuyItem.m_AFItem", "EquipmentShop.m_BoxEM",
		"UI_Control.m_MapEditPanel",
		"GuildListPanel.createPanel", "GuildListPanel.detailsPanel",
		"RankState.m_IsGotoRankPanel",
		"WeekBossPanel.m_Panel", "ActivityBossPanel.m_Panel",
	};

	// Fields whose object stands inside a panel object of its own ("Class.field" -> the panel's name).
	static readonly Dictionary<string, string> InPanel = new Dictionary<string, string> {
		{ "PxTapGameControl.m_DailyBossUI", "DailyBossPanel" },
		{ "PxTapGameControl.m_WeekBossUI", "DailyBossPanel" }, { "PxTapGameControl.m_ActivityBossUI", "DailyBossPanel" },
	};

	// Fields whose object carries more components ("Class.field"), and Resources prefabs by their class ("Class").
	static readonly Dictionary<string, Type[]> Carry = new Dictionary<string, Type[]> {
		{ "FloatTextPanel.m_TextObj", new[] { typeof(UILabel), typeof(FloatText) } },
		{ "EquipmentField.m_EmShopUI", new[] { typeof(EquipmentShop) } }, { "UI_Control.m_GemLabel", new[] { typeof(UIMove) } }, { "UI_Control.m_AFLabel", new[] { typeof(UIMove) } },
		{ "ArtifactField.m_AFBuyItem", new[] { typeof(BoxCollider) } },
		{ "ArtifactShow.m_AFIconObj", new[] { typeof(SpriteRenderer) } },
		{ "EquipmentLevelUP.m_Parent", new[] { typeof(UIGrid) } },
		{ "GuildChat.myInput", new[] { typeof(BoxCollider) } },
		{ "LeaderBoardController.rowTemplate", new[] { typeof(LeaderBoardRow) } }, { "UI_Control.m_RankBtn", new[] { typeof(UISprite), typeof(RankState) } },
		{ "UI_Control.m_PetWeaponBtn", new[] { typeof(PetWeaponButt) } },
		{ "NewAttackTouchEffect", new[] { typeof(BoxCollider) } },
		{ "NewAttackSlideEffect.m_To", new[] { typeof(ParticleSystem) } }, { "NewAttackSlideEffect.m_Aims", new[] { typeof(ParticleSystem) } },
		{ "DailyBossTask.BtnLabel", new[] { typeof(UILabel) } }, { "DailyBossTask.NotBtnLabel", new[] { typeof(UILabel) } },
	};

	// Fields whose object stands under another field's object ("Class.field" -> "Class.field"); an array's objects each under the other array's same element.
	static readonly Dictionary<string, string> Under = new Dictionary<string, string> {
		{ "UI_Control.m_CharacterSkillField", "UI_Control.m_FeaturesPanelUI" }, { "UI_Control.m_SummonPetField", "UI_Control.m_FeaturesPanelUI" },
		{ "UI_Control.m_ArtifactField", "UI_Control.m_FeaturesPanelUI" }, { "UI_Control.m_OtherItemField", "UI_Control.m_FeaturesPanelUI" },
		{ "UI_Control.m_EquipmentField", "UI_Control.m_FeaturesPanelUI" },
		{ "CashItem.m_FreeCountTxt", "CashItem.m_FreeValue" }, { "CashItem.m_GemTxt", "CashItem.m_GemValue" },
		{ "TeachTask.m_CloseBtn", "TeachTask.m_MessageObj" }, { "TeachTask.m_CollectBtn", "TeachTask.m_MessageObj" }, { "TeachTask.m_CollectBtnTxt", "TeachTask.m_MessageObj" },
		{ "TeachTask.m_MissonNameTxt", "TeachTask.m_MessageObj" }, { "TeachTask.m_MissonMessage", "TeachTask.m_MessageObj" },
		{ "UI_Control.m_BossButtxt", "UI_Control.m_BossBut" }, { "UI_Control.m_BossTimeTxt", "UI_Control.m_BossTimeTxtObj" }, { "UI_Control.m_BossTimeBar", "UI_Control.m_BossTimeTxtObj" },
		{ "RewardPanel.m_SkillTimeTxt", "RewardPanel.m_SkillUI" }, { "RewardPanel.m_SkillMsgTxt", "RewardPanel.m_SkillUI" },
		{ "RewardPanel.m_CoinTxt", "RewardPanel.m_CoinUI" }, { "RewardPanel.m_GemTxt", "RewardPanel.m_GemUI" },
		{ "DailyBossTask.BtnLabel", "DailyBossTask.BossBtn" }, { "DailyBossTask.NotBtnLabel", "DailyBossTask.NotBossBtn" },
		{ "HeroSkill.m_BuffTimeTxt", "HeroSkill.m_BuffSkill" }, { "HeroSkill.m_BuffIcon", "HeroSkill.m_BuffSkill" },
	};

	// Arrays whose objects are named by their index, as the code reads the index from the name ("Class.field").
	static readonly HashSet<string> IndexNamed = new HashSet<string> {
		"PetWeapon.m_PetSprite",
	};

	// Values set in the inspector that the code needs ("Class.field").
	static readonly Dictionary<string, object> Values = new Dictionary<string, object> {
		{ "FloatTextPanel.m_MaxCount", 20 },
		{ "SoulEquipmentMapEdit.m_Speed", 1.5f },
		{ "URLOpenButton.AndroidURL", "https://www.studio-games.example/" },
		{ "FlyReward.m_addSkill", 30f }, { "FlyReward.m_addCoin", 50f }, { "FlyReward.m_addGem", 20f },
	};

	// Where a field's object stands in its parent, as placed in the inspector ("Class.field").
	static readonly Dictionary<string, Vector3> Places = new Dictionary<string, Vector3> {
		{ "NewAttackSlideEffect.m_Aims", new Vector3(0.25f, 0f, 0f) },
	};

	static Dictionary<Type, Component> s_Shared = new Dictionary<Type, Component>();
	static Dictionary<string, Array> s_Arrays = new Dictionary<string, Array>();
	static List<Type> s_Filling = new List<Type>();
	static Dictionary<string, Transform> s_Made = new Dictionary<string, Transform>();

	public static void Build()
	{
		Engine.Reset();
		s_Shared.Clear();
		s_Arrays.Clear();
		s_Made.Clear();
		Engine.PrefabFactory = MakePrefab;
		Engine.BuildScene(() => {
			GameObject root = new GameObject("UI Root");
			foreach (Type t in Roots) Shared(t, root.transform);
			foreach (Component c in s_Shared.Values.ToList()) Fill(c);
			Wire();
		});
	}

	public static T Get<T>() where T : Component
	{
		Component c;
		return s_Shared.TryGetValue(typeof(T), out c) ? (T)c : null;
	}

	static Component Shared(Type t, Transform parent, string name = null)
	{
		Component c;
		if (s_Shared.TryGetValue(t, out c)) return c;
		GameObject go = new GameObject(name ?? t.Name);
		go.transform.parent = parent;
		c = go.AddComponent(t);
		s_Shared[t] = c;
		s_Made[t.Name] = go.transform;
		if (Hidden.Contains(t.Name)) go.SetActive(false);
		return c;
	}

	static bool IsGameType(Type t)
	{
		return typeof(MonoBehaviour).IsAssignableFrom(t) && t.Namespace == null && !Plain.Contains(t.Name);
	}

	static bool IsObjectType(Type t)
	{
		return t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t);
	}

	static IEnumerable<FieldInfo> SceneFields(Type t)
	{
		for (; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
				if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly)
					yield return f;
	}

	// Fills the still-empty serialized fields of a component (or of a serializable object inside one).
	static void Fill(object owner, Transform at = null, string ownerName = null)
	{
		Component comp = owner as Component;
		if (at == null) at = comp.transform;
		string cls = ownerName ?? owner.GetType().Name;
		if (Plain.Contains(owner.GetType().Name) || owner.GetType().Namespace != null || s_Filling.Contains(owner.GetType())) return;
		s_Filling.Add(owner.GetType());
		foreach (FieldInfo f in SceneFields(owner.GetType()))
		{
			string key = cls + "." + f.Name;
			if (Runtime.Contains(key)) continue;
			Type ft = f.FieldType;
			if (s_Filling.Contains(ft.IsArray ? ft.GetElementType() : ft)) continue;
			object value = f.GetValue(owner);
			if (ft.IsArray && Lengths.ContainsKey(key) && (value == null || ((Array)value).Length == 0) && !IsObjectType(ft.GetElementType()) && !IsSerializableClass(ft.GetElementType()))
			{
				f.SetValue(owner, Array.CreateInstance(ft.GetElementType(), Lengths[key]));
			}
			else if (ft.IsArray && (IsObjectType(ft.GetElementType()) || IsSerializableClass(ft.GetElementType())))
			{
				Array arr = value as Array;
				string same, over;
				Array under = Under.TryGetValue(key, out over) && s_Arrays.ContainsKey(over) ? s_Arrays[over] : null;
				if (SameAs.TryGetValue(key, out same) && s_Arrays.ContainsKey(same)) arr = s_Arrays[same];
				else if (arr == null || arr.Length == 0)
				{
					int n;
					arr = Array.CreateInstance(ft.GetElementType(), Lengths.TryGetValue(key, out n) ? n : 1);
				}
				for (int i = 0; i < arr.Length; i++)
					if (IsEmpty(arr.GetValue(i))) arr.SetValue(Numbered(Make(ft.GetElementType(), IndexNamed.Contains(key) ? i.ToString() : f.Name + (i + 1),
						under == null ? at : (under.GetValue(i) as GameObject ?? ((Component)under.GetValue(i)).gameObject).transform, false), i), i);
				Type[] each;
				foreach (object e in arr)
				{
					Hide(key, e);
					if (Carry.TryGetValue(key, out each))
						foreach (Type t in each) if (e is GameObject && ((GameObject)e).GetComponent(t) == null) ((GameObject)e).AddComponent(t);
				}
				f.SetValue(owner, arr);
				s_Arrays[key] = arr;
			}
			else if ((IsObjectType(ft) || IsSerializableClass(ft)) && IsEmpty(value))
			{
				string panel;
				Transform parent = at;
				object made;
				if (SameAs.TryGetValue(key, out panel) && s_Made.ContainsKey(panel))
					made = ft == typeof(GameObject) ? (object)s_Made[panel].gameObject : ft == typeof(Transform) ? s_Made[panel] : s_Made[panel].GetComponent(ft);
				else
				{
					if (Under.TryGetValue(key, out panel)) parent = s_Made[panel];
					if (InPanel.TryGetValue(key, out panel) && !s_Made.TryGetValue(cls + "." + panel, out parent)) { parent = new GameObject(panel).transform; parent.parent = at; Hide(cls + "." + panel, parent.gameObject); s_Made[cls + "." + panel] = parent; }
					made = Make(ft, f.Name, parent, true);
				}
				Type[] carry;
				GameObject go = made is Component ? ((Component)made).gameObject : made as GameObject;
				if (go != null && Carry.TryGetValue(key, out carry))
					foreach (Type t in carry)
						if (go.GetComponent(t) == null && IsGameType(go.AddComponent(t).GetType())) Fill(go.GetComponent(t));
				f.SetValue(owner, made);
				Vector3 place;
				if (go != null && Places.TryGetValue(key, out place)) go.transform.localPosition = place;
				Hide(key, made);
				if (go != null) s_Made[key] = go.transform;
			}
			else if (Values.ContainsKey(key))
			{
				f.SetValue(owner, Convert.ChangeType(Values[key], ft));
			}
			else if (IsSerializableClass(ft) && value != null)
			{
				Fill(value, at, ft.Name);
			}
		}
		s_Filling.Remove(owner.GetType());
	}

	// A row of a list knows its place: its number field is set to its index, as the inspector does.
	static readonly string[] NumberFields = { "m_Number", "m_SkillNumber", "m_ItemNumber", "m_RWNumber", "m_CashNumber" };

	static object Numbered(object row, int i)
	{
		if (row is Component)
			foreach (string n in NumberFields)
			{
				FieldInfo f = row.GetType().GetField(n);
				if (f != null && f.FieldType == typeof(int)) f.SetValue(row, i);
			}
		return row;
	}

	static void Hide(string key, object made)
	{
		GameObject go = made is Component ? ((Component)made).gameObject : made as GameObject;
		if (go != null && Hidden.Contains(key)) go.SetActive(false);
	}

	static bool IsSerializableClass(Type t)
	{
		return (t.IsClass || t.IsValueType && !t.IsPrimitive && !t.IsEnum) && (t.Attributes & TypeAttributes.Serializable) != 0 && !typeof(UnityEngine.Object).IsAssignableFrom(t) && t != typeof(string) && t.Namespace == null
			&& !typeof(Delegate).IsAssignableFrom(t) && !t.IsArray && (t.IsValueType || t.GetConstructor(Type.EmptyTypes) != null);
	}

	static bool IsEmpty(object v)
	{
		UnityEngine.Object o = v as UnityEngine.Object;
		return v == null || (o is UnityEngine.Object && o == null) || (v.GetType().IsValueType && v.Equals(Activator.CreateInstance(v.GetType())));
	}

	static object Make(Type t, string name, Transform parent, bool share)
	{
		if (IsSerializableClass(t))
		{
			object o = Activator.CreateInstance(t);
			Fill(o, parent, t.Name);
			return o;
		}
		share = share && !Rows.Contains(t.Name);
		if (share && IsGameType(t) && s_Shared.ContainsKey(t)) return s_Shared[t];
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		if (t == typeof(GameObject)) { Blank(go); return go; }
		if (t == typeof(Transform)) return go.transform;
		Component c = go.AddComponent(t);
		if (c is UIWidget) go.AddComponent<BoxCollider>();
		if (IsGameType(t))
		{
			if (share) s_Shared[t] = c;
			Fill(c);
		}
		return c;
	}

	// A blank object of the UI: a sprite with a collider and a button, as NGUI's buttons and images are.
	static void Blank(GameObject go)
	{
		go.AddComponent<UISprite>();
		go.AddComponent<BoxCollider>();
		go.AddComponent<UIButton>();
	}

	// A Resources prefab: a blank object carrying the asked component (the tutorial finger its art too), its fields filled by the same rule.
	static UnityEngine.Object MakePrefab(Type t, string path)
	{
		string name = path.Substring(path.LastIndexOf('/') + 1);
		GameObject go = new GameObject(name);
		if (t == typeof(GameObject)) { Blank(go); return go; }
		Component c = go.AddComponent(t);
		Type[] carry;
		if (Carry.TryGetValue(t.Name, out carry)) foreach (Type x in carry) go.AddComponent(x);
		if (name == "Finger") go.AddComponent<UISprite>().spriteName = name;
		Fill(c);
		return c;
	}

	static void OnClick(GameObject go, MonoBehaviour target, string method)
	{
		UIButton b = go.GetComponent<UIButton>() ?? go.AddComponent<UIButton>();
		b.onClick.Add(new EventDelegate(target, method));
	}

	static void Opens(GameObject button, GameObject panel)
	{
		button.AddComponent<OpenPanelButton>().m_Panel = panel;
	}

	static GameObject Child(Component parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		Blank(go);
		return go;
	}

	static Transform[] Points(Component parent, string name, string tag, params float[] xy)
	{
		Transform[] points = new Transform[xy.Length / 2];
		for (int i = 0; i < points.Length; i++)
		{
			GameObject go = new GameObject(name + " (" + (i + 1) + ")");
			go.tag = tag;
			go.transform.parent = parent.transform;
			go.transform.position = new Vector3(xy[2 * i], xy[2 * i + 1], 0);
			points[i] = go.transform;
		}
		return points;
	}

	// What NGUI's inspector wires in the scene.
	static void Wire()
	{
		PXInit init = Get<PXInit>();
		MjLogin login = Get<MjLogin>();
		OnClick(Child(init.normalLogin.transform, "LoginButton"), login, "Login");
		OnClick(Child(init.newAccount.transform, "NewAccountButton"), login, "NewAccount");
		Child(init.passPanel.transform, "CloseButton").AddComponent<CloseParentBG>();

		// The main screen's buttons open their panels; each panel closes with its close button.
		UI_Control ui = Get<UI_Control>();
		Opens(ui.m_DailyBtn, Get<DailyPanel>().gameObject);
		Opens(ui.m_TrophyBtn, Get<TrophyPanel>().gameObject);
		Opens(ui.m_FriendBtn, Get<ExistFriendPanel>().gameObject);
		Opens(ui.m_LeaderboardBtn, Get<LeaderBoardController>().gameObject);
		Opens(ui.m_SettingBtn, Get<SysSettingPanel>().gameObject);
		Opens(ui.m_ServerBuffBtn, Get<ServerBuffActivity>().gameObject);
		Opens(ui.m_PetWeaponBtn, Get<PetWeapon>().gameObject);
		Opens(ui.m_DailyBossBtn, s_Made["PxTapGameControl.DailyBossPanel"].gameObject);
		Opens(Child(ui.m_info.transform, "StatisticsButton"), Get<AllStatistics>().gameObject);
		OnClick(Child(Get<AllStatistics>(), "ShareButton"), Get<AllStatistics>(), "OnShareClick");
		Get<PxTapGameControl>().m_RewardPanelUI.m_CloseBtn.AddComponent<CloseParentBG>();
		foreach (string panel in Hidden)
			if (s_Made.ContainsKey(panel) && s_Made[panel].GetComponentsInChildren<CloseParentBG>(true).Length == 0)
				Child(s_Made[panel], "CloseButton").AddComponent<CloseParentBG>();
		OnClick(Child(init.checkPanel.transform, "YesButton"), init, "checkYes");
		Get<ArtifactShow>().m_Btn = Get<AFBuyItem>();
		Get<ArtifactShow>().gameObject.SetActive(false);
		Get<AFInfo>().gameObject.SetActive(false);
		Get<EquipmentLevelUP>().gameObject.SetActive(false);

		// The emblem stock's category buttons have names of their own (the stock tells them apart by name); NEW marks have their art.
		HeroEquipmentStock stock = Get<HeroEquipmentStock>();
		for (int i = 0; i < stock.m_EqBtn.Length; i++)
		{
			stock.m_EqBtn[i].Btn.name = "m_EqBtn" + (i + 1);
			stock.m_EqBtn[i].NewMask.transform.parent = stock.m_EqBtn[i].Btn.transform;
			stock.m_EqBtn[i].NewMask.spriteName = "New";
			stock.m_EqBtn[i].NewMask.gameObject.SetActive(false);
		}
		stock.m_EqItem.m_NewMask.GetComponent<UISprite>().spriteName = "New";
		OnClick(Child(ui.m_MapEditPanel.transform, "ApplyButton"), stock, "OnApplayClick");
		OnClick(Child(ui.m_MapEditPanel.transform, "CancelButton"), stock, "OnCancelClick");

		// The soul-item banner's texts and art stand on its background, which shows only while the banner is up.
		EquipmentEran eran = Get<EquipmentEran>();
		foreach (Component c in new Component[] { eran.m_EmTitle, eran.m_EmIcon, eran.m_EmForm, eran.m_EMLevel }) c.transform.parent = eran.m_BG.transform;
		eran.m_BG.SetActive(false);

		// The soul collection tells its page buttons apart by name; its grade list starts at N and a change of grade shows the page anew; each page holds its own parts.
		HeroSoulEquipmentStock soul = Get<HeroSoulEquipmentStock>();
		for (int i = 0; i < soul.m_PageSwitchBtn.Length; i++) soul.m_PageSwitchBtn[i].name = "Btn" + (i + 1);
		soul.m_LevelSwitchBtn.value = "N";
		soul.m_LevelSwitchBtn.onChange.Add(new EventDelegate(soul, "SetPage"));
		soul.m_SolEmItem.NewMask.GetComponent<UISprite>().spriteName = soul.m_DailyNewSolEmItem.NewMask.GetComponent<UISprite>().spriteName = "New";
		foreach (Component c in new Component[] { soul.m_DailyNewSolEmItem, soul.m_AllSolEmProgress, soul.m_DailyEranTxt }) c.transform.parent = soul.m_Page1.transform;
		soul.m_DailyEarnSolEmObject.transform.parent = soul.m_Page1.transform;
		foreach (Component c in new Component[] { soul.m_SolEmItem, soul.m_LevelSwitchBtn, soul.m_InfoTxt, soul.m_SolEmNameTxt, soul.m_SolEmIcon, soul.m_SolEmForm, soul.m_SolEmLevel,
			soul.m_SolEmLvTxt, soul.m_AllDamageTxt, soul.m_TouchDamageTxt, soul.m_CrityDamageTxt, soul.m_CrityTxt, soul.m_addCoinTxt, soul.m_MoneyCoinTxt }) c.transform.parent = soul.m_Page234.transform;
		foreach (GameObject g in new[] { soul.m_CallBtn, soul.m_CallBackBtn, soul.m_SolEmObject }) g.transform.parent = soul.m_Page234.transform;

		// The map's areas, as the scene's tagged point objects give them to MovePath (world units): the sheep's walk,
		// the emblems' range, and the middle that soul sheep keep out of.
		MovePath path = Get<MovePath>();
		path.m_SheepMovePoints = Points(path, "SheepMovePoint", "SheepMovePoint", -12, -6, 0, -9, 12, -6, 13, 0, 12, 6, 0, 8, -12, 6, -13, 0);
		path.m_EMDecorativeRange = Points(path, "EmDecorativeRange", "EMDecorativeRange", -13, -12, 13, -12, 13, 12, -13, 12);
		path.m_SolSheepMovePoints = Points(path, "SolSheepMovePoint", "SolSheepMovePoint", -4, -3, 4, -3, 4, 3, -4, 3);

		// The settings panel: language and name tag buttons, the sliders previewing, apply; a localized title and
		// picture, drawn from MjGameControl's atlases of each language (0 zh-tw, 1 en, 2 jp).
		SysSettingPanel set = Get<SysSettingPanel>();
		string[] langs = { "zh-tw", "jp", "en" };
		for (int i = 0; i < 3; i++) set.langButtons[i].gameObject.AddComponent<LanguageButton>().lang = langs[i];
		for (int i = 0; i < 2; i++) set.nametagButtons[i].gameObject.AddComponent<NametagOptionButt>().on = i;
		for (int i = 0; i < 3; i++) Get<MjGameControl>().UIAtlases[i].name = "UI-" + new[] { "zh-tw", "en", "jp" }[i];
		set.soundBar.onChange.Add(new EventDelegate(set, "applyMusic"));
		set.musicBar.onChange.Add(new EventDelegate(set, "applyMusic"));
		OnClick(Child(set, "ApplyButton"), set, "applySettings");
		GameObject title = new GameObject("Title");
		title.transform.parent = set.transform;
		title.AddComponent<UILabel>();
		title.AddComponent<TextLocalization.LocalizedLabel>().key = "setting";
		GameObject art = Child(set, "TitleArt");
		art.GetComponent<UISprite>().spriteName = "settingTitle";
		art.AddComponent<LocalizedSprite>().isUIAtlas = true;

		// Support opens from the settings panel; its report field sends on submit. The link button opens its page.
		BugReportController bug = Get<BugReportController>();
		Opens(Child(set, "SupportButton"), bug.gameObject);
		bug.myInput.m_Input.onSubmit.Add(new EventDelegate(bug.myInput, "OnSubmit"));
		Get<URLOpenButton>().gameObject.AddComponent<UISprite>();

		// The friend panel: the friends tab's page holds the list (rows in its scroll view) or the empty message, which
		// leads to the search tab; each row's buttons call the row; the mail panel sends, tidies the id as it is typed.
		ExistFriendPanel fp = Get<ExistFriendPanel>();
		GameObject page = Child(fp, "FriendPage");
		fp.m_DataScrollView.transform.parent = page.transform;
		fp.m_emptyDataMessage.transform.parent = page.transform;
		foreach (FriendButt b in fp.buttons)
		{
			b.transform.parent = fp.m_DataScrollView.transform;
			foreach (string n in new[] { "m_deleteButton:OnDelButtonClick", "m_inviteButton:OnInviteButtonClick", "m_acceptButton:OnAcceptButtonClick",
				"m_refuseButton:OnRefuseButtonClick", "m_cancelButton:OnCancelButtonClick", "mailButton:OnMailButtonClick" })
			{
				GameObject button = (GameObject)typeof(FriendButt).GetField(n.Split(':')[0]).GetValue(b);
				OnClick(button, b, n.Split(':')[1]);
				button.GetComponent<UISprite>().spriteName = button.name;
			}
		}
		ButtonRadioSwitchPanel friendsTab = Child(fp, "FriendsTab").AddComponent<ButtonRadioSwitchPanel>();
		friendsTab.m_Panel = page;
		fp.m_CahngePageButton.m_Panel.SetActive(false);
		friendsTab.m_Group = fp.m_CahngePageButton.m_Group = new[] { friendsTab, fp.m_CahngePageButton };
		OnClick(fp.m_emptyDataMessage, fp, "OnToSearchButtonClick");
		fp.m_emptyDataMessage.GetComponent<UISprite>().spriteName = "noFriendYet";
		ui.m_FriendSkill.m_SkillIconUI.spriteName = "FriendSkill";
		ui.m_GuildSkill.m_SkillIconUI.spriteName = "GuildSkill";
		SendMail mail = Get<SendMail>();
		OnClick(Child(mail, "SendButton"), mail, "Send");
		mail.receiverID.onChange.Add(new EventDelegate(mail, "FixID"));

		// The guild screen opens from the friend panel: my guild (its chat) or the guild list, with the search and
		// create fields, the create, back and cancel-application buttons, and the rows' apply and details buttons.
		GuildControl guild = Get<GuildControl>();
		Opens(Child(fp, "GuildButton"), guild.gameObject);
		GuildChat chat = guild.MyGuild.AddComponent<GuildChat>();
		Fill(chat);
		chat.myInput.onSubmit.Add(new EventDelegate(chat, "OnInputSubmit"));
		chat.myInput.onChange.Add(new EventDelegate(chat, "OnInputChange"));
		GuildListPanel gl = guild.GuildList.AddComponent<GuildListPanel>();
		Fill(gl);
		gl.myPanel.baseClipRegion = new Vector4(0, 0, 600, 450);
		gl.createName.transform.parent = gl.createPanel.transform;
		gl.search.onSubmit.Add(new EventDelegate(gl, "OnSearchSubmit"));
		gl.search.onChange.Add(new EventDelegate(gl, "OnSearchChange"));
		gl.createName.onSubmit.Add(new EventDelegate(gl, "OnCreateSubmit"));
		gl.createName.onChange.Add(new EventDelegate(gl, "OnCreateChange"));
		Opens(gl.createButton, gl.createPanel);
		ButtonRadioSwitchPanel toList = Child(chat, "GuildListButton").AddComponent<ButtonRadioSwitchPanel>(), back = gl.backButton.AddComponent<ButtonRadioSwitchPanel>();
		toList.m_Panel = guild.GuildList;
		back.m_Panel = guild.MyGuild;
		toList.m_Group = back.m_Group = new[] { toList, back };
		OnClick(gl.cxlJoinButton, gl, "CxlJoin");
		Child(gl.createPanel.transform, "CloseButton").AddComponent<CloseParentBG>();
		Child(gl.detailsPanel.transform, "CloseButton").AddComponent<CloseParentBG>();
		OnClick(gl.button.joinButton, gl.button, "ApplytoJoin");
		foreach (UILabel l in new[] { gl.detailsHeader, gl.level, gl.guildMaster, gl.memberCount, gl.weekly, gl.motto }) l.transform.parent = gl.detailsPanel.transform;
		foreach (GameObject b in new[] { gl.createButton, gl.backButton, gl.cxlJoinButton, gl.button.joinButton }) b.GetComponent<UISprite>().spriteName = b.name;
		Blank(gl.button.gameObject);
		OnClick(gl.button.gameObject, gl.button, "ShowDetails");
		Blank(Get<ButtonSave>().gameObject);
		OnClick(Get<DailyPanel>().button.collectButton.gameObject, Get<DailyPanel>().button, "Collect");
		OnClick(Get<TrophyPanel>().button.collectButton.gameObject, Get<TrophyPanel>().button, "Collect");
		Get<TrophyPanel>().button.trophyPsnel = Get<TrophyPanel>();
		GameObject kills = new GameObject("KillCount", typeof(UILabel));
		kills.transform.parent = Get<TrophyPanel>().transform;
		kills.AddComponent<AchieveLabel>().achieve = "TotalKillMonster";
		foreach (CheckinButt b in init.transform.parent.GetComponentsInChildren<CheckinButt>(true)) { b.tick.spriteName = "tick"; b.tick.enabled = false; }
		VIPButt vip = Get<VIPButt>();
		vip.transform.parent = Get<DailyPanel>().transform;
		vip.gameObject.SetActive(true);
		OnClick(vip.Btn, vip, "Collect");
		TeachTask teach = Get<TeachTask>();
		teach.m_CloseBtn.AddComponent<CloseParentBG>();
		teach.m_MessageObj.SetActive(false);
		teach.m_UIMaskObj.SetActive(false);
		teach.m_UIMaskObj.GetComponent<UISprite>().spriteName = "Mask";
		OnClick(teach.m_CollectBtn, teach, "Collect");

		// The leaderboard's score-key tabs and its me / friends / top tabs.
		LeaderBoardController board = Get<LeaderBoardController>();
		string[] keys = { "playerLvl", "myLv", "TotalKillMonster" };
		LeaderBoardKeyButton[] keyTabs = new LeaderBoardKeyButton[3];
		LeaderBoardBoardButton[] boardTabs = new LeaderBoardBoardButton[3];
		for (int i = 0; i < 3; i++)
		{
			keyTabs[i] = Child(board, keys[i]).AddComponent<LeaderBoardKeyButton>();
			keyTabs[i].key = keys[i];
			boardTabs[i] = Child(board, ((leaderboardType)i).ToString()).AddComponent<LeaderBoardBoardButton>();
			boardTabs[i].type = (leaderboardType)i;
		}
		for (int i = 0; i < 3; i++)
		{
			keyTabs[i].mySprite = keyTabs[i].GetComponent<UISprite>();
			keyTabs[i].boardController = board;
			keyTabs[i].defaultButton = i == 0;
			keyTabs[i].neigbor = new[] { keyTabs[(i + 1) % 3], keyTabs[(i + 2) % 3] };
			boardTabs[i].mySprite = boardTabs[i].GetComponent<UISprite>();
			boardTabs[i].boardController = board;
			boardTabs[i].defaultButton = i == 0;
			boardTabs[i].neigbor = new[] { boardTabs[(i + 1) % 3], boardTabs[(i + 2) % 3] };
		}
		// The battle screen's rank display: RankButton (back to the buttons) and one that shows the rank information.
		RankButton toRank = Child(ui, "RankInfoButton").AddComponent<RankButton>();
		toRank.isType = RankButton.ButtonType.Rank;
		toRank.m_Button = Get<RankButton>().m_Button;
		toRank.m_RankInfo = Get<RankButton>().m_RankInfo;
		toRank.m_RankInfo.gameObject.SetActive(false);
		// The rank button's panel that leads to the ranking has its art.
		ui.m_RankBtn.GetComponent<RankState>().m_IsGotoRankPanel.GetComponent<UISprite>().spriteName = "m_IsGotoRankPanel";

		// NGUI's camera, the main one: orthographic, one unit is 640 pixels of the screen's 1280.
		GameObject cam = new GameObject("UICamera");
		cam.transform.parent = ui.transform.parent;
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>().orthographicSize = 1f;

		// The hero tab's rows that choose the tier of the slide and of the touch special attack.
		NewAttackItem slide = Get<NewAttackItem>();
		slide.name = "SlideAttackItem";
		slide.transform.parent = ui.m_CharacterSkillField.transform;
		NewAttackItem touch = (NewAttackItem)Make(typeof(NewAttackItem), "TouchAttackItem", ui.m_CharacterSkillField.transform, false);
		touch.m_ItemType = NewAttackItem.ItemType.Touch;
		DailyBossTask dailyBoss = Get<PxTapGameControl>().m_DailyBossUI;
		OnClick(dailyBoss.BossBtn, dailyBoss, "Collect");
		foreach (TrophyBossButt row in dailyBoss.buttons) row.Btn = (CheckinButt)Make(typeof(CheckinButt), "Btn", row.transform, false);

		// The boss quest panel's tabs: the daily boss, the weekly boss lobby, the activity boss lobby; a lobby's challenge
		// button stands in its content, each boss row in an object of its own.
		PxTapGameControl game = Get<PxTapGameControl>();
		GameObject[] pages = { dailyBoss.gameObject, game.m_WeekBossUI.gameObject, game.m_ActivityBossUI.gameObject };
		ButtonRadioSwitchPanel[] tabs = new ButtonRadioSwitchPanel[3];
		for (int i = 0; i < 3; i++)
		{
			tabs[i] = Child(s_Made["PxTapGameControl.DailyBossPanel"], new[] { "DailyTab", "WeekTab", "ActivityTab" }[i]).AddComponent<ButtonRadioSwitchPanel>();
			tabs[i].m_Panel = pages[i];
			tabs[i].m_Group = tabs;
		}
		ui.m_EnterWeekBut.transform.parent = game.m_WeekBossUI.m_Panel.transform;
		ui.m_EnterActivityBut.transform.parent = game.m_ActivityBossUI.m_Panel.transform;
		for (int i = 0; i < 6; i++)
		{
			WeekBossPanel.WBBossDate w = game.m_WeekBossUI.m_WBBossDate[i];
			ActivityBossPanel.ABBossDate a = game.m_ActivityBossUI.m_ABBossDate[i];
			Transform wRow = Child(game.m_WeekBossUI, "Boss" + (i + 1)).transform, aRow = Child(game.m_ActivityBossUI, "Boss" + (i + 1)).transform;
			foreach (Component c in new Component[] { w.Name, w.BossIcon, w.HPValue, w.HPBar }) c.transform.parent = wRow;
			foreach (Component c in new Component[] { a.Name, a.BossIcon, a.HPValue, a.HPBar }) c.transform.parent = aRow;
		}

		// The flying reward creatures: each is tapped through its collider (FlyRewardButton) and shows its art.
		foreach (FlyReward fly in game.m_FlyReward)
		{
			fly.m_Bakemono.AddComponent<FlyRewardButton>().m_Reward = fly;
			fly.m_Bakemono.GetComponent<UISprite>().spriteName = "RewardBird";
		}
		Blank(Get<VideoSwitch>().gameObject);
		// The spray's gem and crystal flyers are objects of their own (hidden until sprayed), crediting their own
		// currency (coins are category 0).
		SprayCGValue spray = Get<SprayCGValue>();
		spray.m_GemObj = (BezierLine)Make(typeof(BezierLine), "m_GemObj", spray.transform, false);
		spray.m_AFObj = (BezierLine)Make(typeof(BezierLine), "m_AFObj", spray.transform, false);
		spray.m_GemObj.m_Category = 1;
		spray.m_AFObj.m_Category = 2;
		spray.m_GemObj.gameObject.SetActive(false);
		spray.m_AFObj.gameObject.SetActive(false);
	}
}
