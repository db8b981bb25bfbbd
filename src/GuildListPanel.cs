/*
 * Runs the guild browser. Each enable requests the guild list, and search, create, apply and
 * cancel-apply each send a guildQuery whose callback redraws rows from GameServer.GuildSearched.
 * Rows are a template cloned once to cover the panel height plus two, and they are recycled as the
 * list scrolls. When the panel is dragged past three rows, start moves by one, Refresh rebinds the
 * rows, and the panel and clip offset shift back by one row. canApply, worked out from playerInfo,
 * decides which rows show a join button.
 */
using System.Linq;
using UnityEngine;

using ZallaDexLogin;
using TextLocalization;

public class GuildListPanel : MBehaviour {

	public static GuildListPanel Instance;

	public GuildListItem button;  //미리 인풋할것
	/// <summary>
	/// Zero until InitButtons runs on the first list reply; Update does nothing before then.
	/// </summary>
	int buttonCount;  //그만큼 생성
	GuildListItem[] buttons;
	
	public UIPanel myPanel;
	public Transform panelTrans;
	public float rowHeight = 90f;
	
	int start = 0;
	bool buttonInited = false;
	
	public UIInput search;
	public UIInput createName;
	public GameObject createPanel;
	public GameObject createButton;
	public GameObject backButton;
	public GameObject cxlJoinButton;
	
	public GameObject detailsPanel;
	public UILabel detailsHeader;
	public UILabel level;
	public UILabel guildMaster;
	public UILabel memberCount;
	public UILabel weekly;
	public UILabel motto;
	
	private int CreateGuildGem = 50;
	private bool canApply = true;
	private bool showRank = true;

	void Awake () { Instance = this; }
	
	void OnEnable() 
	{
		ReloadButtons();
		
		Loading.WaitShow();
		GameServer.guildQuery(GuildAction.list, OnListReceived);
	}

	private void ReloadButtons()
	{
		// A role from 1 to 98 counts as membership; a guild id with role 0 counts as a pending
		// application.
		bool isInGuild = ((GameServer.playerInfo.guildID > 0) && (GameServer.playerInfo.guildRole > 0) && (GameServer.playerInfo.guildRole < 99));
		bool hasApplied = (GameServer.playerInfo.guildID > 0) && (GameServer.playerInfo.guildRole == 0);
		
		Debug.Log("GuildID:" + GameServer.playerInfo.guildID + "; " + isInGuild +
			", GuildRole:" + GameServer.playerInfo.guildRole + "; " + hasApplied +
			", OfflineTime:" + GameServer.playerInfo.guildTime
		);

		// Creating also needs more than 24 hours since playerInfo.guildTime.
		createButton.SetActive(!isInGuild && !hasApplied && ((GameServer.ServerTime - GameServer.playerInfo.guildTime).TotalHours > 24));
		backButton.SetActive(isInGuild);
		cxlJoinButton.SetActive(hasApplied);
		
		GuildControl.Instance.subject.text = Language.text("22004");
	}
	
	void OnListReceived(string error, string message) 
	{
		Loading.Hide();
		if (error != null) { TextEffect.Notice(Language.text("reportFail")); }

		// Applying is allowed with no guild id, or with role 99 once more than 24 hours have
		// passed since guildTime.
		canApply = ((GameServer.playerInfo.guildID == 0) || ((GameServer.playerInfo.guildRole == 99) && ((GameServer.ServerTime - GameServer.playerInfo.guildTime).TotalHours > 24)));
		
		if (!buttonInited)
		{
			// Rows are cloned only once; later replies scroll back to the top instead.
			InitButtons();
		}
		else
		{
			ResetPosition();
		}
		
		for (int i = 0; i < buttons.Length; i++)
		{
			if (error == null && GameServer.GuildSearched.Length > i)
			{
				buttons[i].Setup(GameServer.GuildSearched[i], canApply, showRank ? 1 + i : 0);
			}
			else
			{
				buttons[i].SetActive(false);
			}
		}
	}
	
	void InitButtons()
	{
		// Example: a 600-unit clip height with rowHeight 90 gives ceil(6.67) + 2 = 9 rows, placed
		// 90 units apart downward from the template.
		buttonCount = Mathf.CeilToInt(myPanel.baseClipRegion.w / rowHeight) + 2;
		buttons = new GuildListItem[buttonCount];
		
		buttons[0] = button;
		
		for (int i = 1; i < buttons.Length; i++)
		{
			buttons[i] = Instantiate(button);
			buttons[i].transform.parent = button.transform.parent;
			buttons[i].transform.localScale = button.transform.localScale;
			buttons[i].transform.localPosition = button.transform.localPosition + Vector3.up * rowHeight * -i;
		}

		buttonInited = true;
	}

	void ResetPosition()
	{
		// Undoes one row of panel offset per step of start, returning the view to the first row.
		while (start > 0)
		{
			start--;
			panelTrans.localPosition += new Vector3(0f, rowHeight, 0f);
			myPanel.clipOffset -= new Vector2(0, rowHeight);
		}
	}
	
	void Refresh()
	{
		for (int i = 0; i < buttons.Length && i < GameServer.GuildSearched.Length; i++)
		{
			if (start + i < GameServer.GuildSearched.Length)
			{
				// Ranks count from start + 1, so they follow the scroll position.
				buttons[i].Setup(GameServer.GuildSearched[start + i], canApply, showRank ? 1 + start + i : 0);
			}
			else
			{
				buttons[i].SetActive(false);
			}
		}
	}

	void Update()
	{
		if (buttonCount == 0) { return; }
		
		if ((start + buttonCount) < GameServer.GuildSearched.Length)
		{
			if (panelTrans.localPosition.y > rowHeight * 3f)  //위로올릴수록 내려감
			{
				flipDown();
			}
		}
		
		if (start > 0)
		{
			if (panelTrans.localPosition.y < 0) //내팬이 마이너스로갈때 절대값 0 까지 접근할 경우
			{
				flipUp();
			}
		}
	}

	void flipDown()
	{
		start++;
		Refresh();

		panelTrans.localPosition -= new Vector3(0f, rowHeight, 0f);
		myPanel.clipOffset += new Vector2(0, rowHeight);
	}

	void flipUp()
	{
		start--;
		Refresh();

		panelTrans.localPosition += new Vector3(0f, rowHeight, 0f);
		myPanel.clipOffset -= new Vector2(0, rowHeight);
	}
	
	//======= BUTTON CLICK EVENT =======

	public void OnSearchChange()
	{
		if (search.value.Contains('\n')) { OnSearchSubmit(); }
	}

	public void OnSearchSubmit()
	{
		search.value = search.value.Replace("\n", string.Empty);

		Loading.WaitShow();
		GameServer.guildQuery(GuildAction.search, search.value, OnGuildSearched);
	}
	
	private void OnGuildSearched(string error, string message)
	{
		Loading.Hide();
		
		// Returns to the top the same way as ResetPosition; search results are bound without a
		// rank, so the rank labels go blank.
		while (start > 0)
		{
			start--;
			panelTrans.localPosition += new Vector3(0f, rowHeight, 0f);
			myPanel.clipOffset -= new Vector2(0, rowHeight);
		}
		
		if (error != null)
		{
			for (int i = 0; i < buttons.Length; i++)
			{
				buttons[i].SetActive(false);
			}
		}
		else
		{
			for (int i = 0; i < buttons.Length; i++)
			{
				if (GameServer.GuildSearched.Length > i)
				{
					buttons[i].Setup(GameServer.GuildSearched[i], canApply);
				}
				else
				{
					buttons[i].SetActive(false);
				}
			}
		}
	}
	
	public void OnCreateChange()
	{
		// Names are cut to 20 characters, and a newline submits.
		if (createName.value.Length > 20) { createName.value = createName.value.Substring(0, 20); }
		if (createName.value.Contains('\n')) { OnCreateSubmit(); }
	}
	
	public void OnCreateSubmit()
	{
		createName.value = createName.value.Replace("\n", string.Empty);
		//회원이 환생 체크 재화체크
		if (PXSave.instance.ReincarnCount < 1) { TextEffect.Notice(Language.text("22005_0")); }
		else if (PXSave.instance.gem >= CreateGuildGem)
		{
			// Creation requires at least one reincarnation and 50 gems. An empty name returns here
			// and leaves the create panel open, while every other path closes it.
			if (createName.value == string.Empty) { return; }

			Loading.WaitShow();
			
			// The creation request is sent only after the server accepts a 10000-coin earn,
			// through OnGetMoney.
			GameServer.statsQuery(new StatsQuery(StatsAction.earn, InGameCurrency.coin.ToString("G"), 10000L), OnGetMoney);
		}
		else { TextEffect.Notice(Language.text("cannotAfford")); }
		
		createPanel.SetActive(false);
	}
	
	private void OnGetMoney(string err, string message)
	{
		if (err != null) { Loading.Hide(); TextEffect.Notice(Language.text("reportFail")); return; }
		GameServer.guildQuery(GuildAction.create, createName.value, OnGuildCreated);
	}
	
	private void OnGuildCreated(string error, string message)
	{
		Loading.Hide();
		// A failed creation takes back the coins the server was given for its fee.
		if (error != null) { GameServer.statsQuery(new StatsQuery(StatsAction.spend, InGameCurrency.coin.ToString("G"), 10000L), PxTapGameControl.instance.UpdateUI); return; }
		canApply = false;

		// The 50-gem fee is taken locally and then reported as a spend, and the view switches
		// straight to MyGuild.
		PXSave.pay(InGameCurrency.gem, CreateGuildGem);
		GameServer.statsQuery(new StatsQuery(StatsAction.spend, InGameCurrency.gem.ToString("G"), CreateGuildGem), PxTapGameControl.instance.UpdateUI);

		GuildControl.Instance.GuildList.SetActive(false);
		GuildControl.Instance.MyGuild.SetActive(true);
	}

	public void JoinGuild(int guildID)
	{
		Loading.WaitShow();
		GameServer.guildQuery(GuildAction.join, guildID, OnGuildApplied);
	}

	public void CxlJoin()
	{
		Loading.WaitShow();
		GameServer.guildQuery(GuildAction.cxlJoin, OnCxlJoin);
	}
	
	private void OnGuildApplied(string error, string message)
	{
		Loading.Hide();
		if (error != null) { return; }
		// Refresh redraws the rows with the new canApply, so join buttons vanish after applying
		// and come back after cancelling.
		canApply = false;

		ReloadButtons();
		Refresh();
	}
	
	private void OnCxlJoin(string error, string message)
	{
		Loading.Hide();
		if (error != null) { return; }
		canApply = true;

		ReloadButtons();
		Refresh();
	}
	
	public void ShowGuildDetails(Guild guild)
	{
		// Level is derived from the guild's xp; weekly shows the same rank value as the row's
		// score.
		level.text = OtherSkillForm.ExpToLv(OtherSkillForm.FGType.Guild, guild.xp).ToString();
		guildMaster.text = guild.guildMaster.Split('|')[0];
		memberCount.text = guild.memberCount.ToString() + "/36";
		weekly.text = guild.rank.ToString("N0");
		motto.text = guild.motto;
		
		detailsHeader.text = guild.guildName;
		
		detailsPanel.SetActive(true);
	}
}
