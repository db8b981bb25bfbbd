/*
 * Fills one friend row from a ZallaDexLogin.Friend record and carries out its actions. Setup shows
 * the nickname, level, a time-since-last-seen text and a portrait. It then turns action buttons on
 * or off by panel type and friendship code. Each server action sends a friendQuery for this row's
 * player id behind the loading overlay. OnModifyFinish hides the overlay and asks m_ManagerPanel
 * to reload, which rebuilds the rows through Setup.
 */
using System;
using UnityEngine;

using ZallaDexLogin;

using TextLocalization;

public class FriendButt : MonoBehaviour
{
	public UILabel m_nickName;
	public UILabel m_level;
	public UILabel m_cooldown;  // Have't login (second -> minutes -> hour -> day)
	public UITexture m_playerPic;

	public GameObject m_deleteButton;
	public GameObject m_inviteButton;
	public GameObject m_acceptButton;
	public GameObject m_refuseButton;
	public GameObject m_cancelButton;
	public GameObject mailButton;

	public GameObject m_ManagerPanel;  // For SendMessage data modify

	private int m_playerID;
	private string m_FbID;
	private int m_friendship;
	private string m_HeroType;
	private string m_PetType;
	private int m_PetLevel;

	public void Setup(ZallaDexLogin.Friend iData, FriendPanelType iType)			// Write
	{
		// Rows hidden through disable() are reactivated here when the list grows back over them.
		if (!this.gameObject.activeSelf) { gameObject.SetActive(true); }

		m_playerID = iData.id;
		m_FbID = iData.fbid;
		m_friendship = iData.friendship;
		m_HeroType = iData.hero.type;

		// 1. Nick Name
		m_nickName.text = iData.nick.Split('|')[0];

		// 2. Level Text
		m_level.text = iData.toplevel.ToString();

		// 3. Cooldown Text
		if (ZallaDexLogin.GameServer.ServerTime > iData.lastSeen)
		{
			// The largest unit wins: over a day shows days and over an hour shows hours, both
			// rounded to the nearest by Convert.ToInt32, so 1.6 days reads as 2. The minutes
			// branch uses only the minutes part, so a gap of 0 or 1 minute falls to the less-than
			// text.
			TimeSpan tempCoolTime = ZallaDexLogin.GameServer.ServerTime - iData.lastSeen;

			if (tempCoolTime.TotalDays > 1)
			{
				m_cooldown.text = Language.text("lastLogin") + Convert.ToInt32(tempCoolTime.TotalDays).ToString() + Language.text("daysAgo");
			}
			else if (tempCoolTime.TotalHours > 1)
			{
				m_cooldown.text = Language.text("lastLogin") + Convert.ToInt32(tempCoolTime.TotalHours).ToString() + Language.text("hoursAgo");
			}
			else if (tempCoolTime.Minutes > 1)
			{
				m_cooldown.text = Language.text("lastLogin") + tempCoolTime.Minutes.ToString() + Language.text("minutesAgo");
			}
			else
			{
				m_cooldown.text = Language.text("lastLogin") + Language.text("lessMinutes");
			}
		}
		else
		{
			// A lastSeen at or after the server time shows the same less-than text.
			m_cooldown.text = Language.text("lastLogin") + Language.text("lessMinutes");
		}

		// 3. Facebook Picture
		m_playerPic.mainTexture = MjFriend.DefaultPortrait;
		if (!string.IsNullOrEmpty(iData.fbid)) { ZallaDexLogin.GameServer.LoadFbProfilePic(iData.fbid, OnLoadFbPicture); }

		// Button Enable/Disable
		if (iType == FriendPanelType.Friend)
		{
			// Codes 0, 1 and 2 each set the whole button set; any other friendship value leaves
			// the buttons as the row's previous Setup left them.
			if (iData.friendship == 0)
			{
				// Mail Panel Getter
				m_deleteButton.SetActive(false);
				m_inviteButton.SetActive(false);
				m_acceptButton.SetActive(true);
				m_refuseButton.SetActive(true);
				m_cancelButton.SetActive(false);
				mailButton.SetActive(false);
			}
			else if (iData.friendship == 1)
			{
				// Mail Panel Inviter (for resend friend invitation message)
				m_deleteButton.SetActive(false);
				m_inviteButton.SetActive(true);
				m_acceptButton.SetActive(false);
				m_refuseButton.SetActive(false);
				m_cancelButton.SetActive(false);
				mailButton.SetActive(false);
				// The invite button's click target is rewritten on each use because the Search
				// case points the same button at OnInviteButtonClick.
				m_inviteButton.GetComponent<UIButton>().onClick[0].methodName = "OnAcceptButtonClick";
			}
			else if (iData.friendship == 2)
			{
				m_deleteButton.SetActive(true);
				m_inviteButton.SetActive(false);
				m_acceptButton.SetActive(false);
				m_refuseButton.SetActive(false);
				m_cancelButton.SetActive(false);
				mailButton.SetActive(true);
			}
		}
		else if (iType == FriendPanelType.Search)
		{
			m_deleteButton.SetActive(false);
			m_inviteButton.SetActive(true);
			m_acceptButton.SetActive(false);
			m_refuseButton.SetActive(false);
			m_cancelButton.SetActive(false);
			m_inviteButton.GetComponent<UIButton>().onClick[0].methodName = "OnInviteButtonClick";
		}
		else if (iType == FriendPanelType.Invite)
		{
			m_deleteButton.SetActive(false);
			m_inviteButton.SetActive(false);
			m_acceptButton.SetActive(false);
			m_refuseButton.SetActive(false);
			m_cancelButton.SetActive(true);
		}
		else if (iType == FriendPanelType.Battle)
		{
			m_deleteButton.SetActive(false);
			m_inviteButton.SetActive(false);
			m_acceptButton.SetActive(false);
			m_refuseButton.SetActive(false);
			m_cancelButton.SetActive(false);
		}
	}

	public void disable()
	{
		this.gameObject.SetActive(false);
	}

	// Function
	public void OnMailButtonClick()
	{
		SendMail.sendID = m_playerID;
		OpenPanelButton.Open(ExistFriendPanel.SendMail);
	}

	public void OnDelButtonClick()
	{
		ConfirmationWindow.Create(Language.text("askDeleteFriend"), OnDeleteCheck);
	}

	public void OnDeleteCheck(bool confirm)
	{
		if (confirm)
		{
			Loading.WaitShow();
			ZallaDexLogin.GameServer.friendQuery(FriendAction.delete, m_playerID.ToString(), OnModifyFinish);
		}	
	}

	public void OnInviteButtonClick()
	{
		Loading.WaitShow();
		ZallaDexLogin.GameServer.friendQuery(FriendAction.add, m_playerID.ToString(), OnModifyFinish);
	}

	public void OnAcceptButtonClick()
	{
		Loading.WaitShow();
		ZallaDexLogin.GameServer.friendQuery(FriendAction.confirm, m_playerID.ToString(), OnModifyFinish);
	}

	public void OnRefuseButtonClick()
	{
		// Refusing goes through the same confirmation and delete request as removing a friend.
		ConfirmationWindow.Create(Language.text("askDeleteFriend"), OnDeleteCheck);
	}

	public void OnCancelButtonClick()
	{
		Loading.WaitShow();
		ZallaDexLogin.GameServer.friendQuery(FriendAction.cxlAdd, m_playerID.ToString(), OnModifyFinish);
	}

	// Callback
	private void OnModifyFinish(string error, string message)
	{
		Loading.Hide();
		if (error != null) { TextEffect.Notice(Language.text("reportFail")); }

		// Sent after a failure too, so the list redraws after every finished request.
		m_ManagerPanel.SendMessage("OnDataModify");  // ManagerPanel Refresh
	}

	private void OnLoadFbPicture(string error, Texture2D pic)
	{
		if (error == null)
		{
			m_playerPic.mainTexture = pic;
		}
		else
		{
			m_playerPic.mainTexture = MjFriend.DefaultPortrait;
		}
	}
}
