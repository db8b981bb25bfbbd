/*
 * Runs the guild chat window. Each enable clears the list, loads recent guild messages and, after
 * a successful load, polls for newer ones every 3.6 seconds while the object stays active. The
 * server array is read newest first, so the loops walk it backwards to append in time order, and
 * lastID takes element 0's id so that only later messages are asked for. chatIDList holds every id
 * shown, including the ids returned for this player's own lines, which are echoed at once, so a
 * poll does not add them again.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GuildChat : MonoBehaviour
{
	public UITextList textList;
	public UIInput myInput;
	
	bool activated;
	bool polling;	// a poll is waiting or under way: a reopening goes on with it rather than starting another
	private int lastID;
	private List<int> chatIDList;
	
	void OnEnable()
	{
		InputSetActive(false);
		
		textList.Clear();
		lastID = 0;
		chatIDList = new List<int>();
		
		ZallaDexLogin.GameServer.readChat(OnChatLoaded, ZallaDexLogin.ChatChannel.Guild, 0);
	}
	
	private void OnChatLoaded(string error, SimpleJSON.JSONClass json)
	{
		if (error == null)
		{
			textList.Add("[FF0000]" + TextLocalization.Language.text("guildChatGreet") + "[-]");
			if (json["array"].Count > 0) { lastID = json["array"][0]["chatID"].AsInt; }
			
			for (int i = json["array"].Count - 1; i >= 0; i--)
			{
				chatIDList.Add(json["array"][i]["chatID"].AsInt);
				textList.Add(((string)json["array"][i]["nick"]).Split('|')[0] + ": " + (string)json["array"][i]["msg"]);
			}
			
			InputSetActive(true);
			if (!polling) { polling = true; GoUtil.Delay(RefreshChat, 3.6f, true); }
		}
	}
	
	private void RefreshChat()
	{
		ZallaDexLogin.GameServer.readChat(OnChatUpdate, ZallaDexLogin.ChatChannel.Guild, lastID);
	}
	
	private void OnChatUpdate(string error, SimpleJSON.JSONClass json)
	{
		if (error == null)
		{
			if (json["array"].Count > 0)
			{
				lastID = json["array"][0]["chatID"].AsInt;
				
				for (int i = json["array"].Count - 1; i >= 0; i--)
				{
					if (!chatIDList.Contains(json["array"][i]["chatID"].AsInt))
					{
						chatIDList.Add(json["array"][i]["chatID"].AsInt);
						textList.Add(((string)json["array"][i]["nick"]).Split('|')[0] + ": " + (string)json["array"][i]["msg"]);
					}
				}
			}
		}
		// Polling ends once the object is inactive; if it is active again by now, the same chain
		// goes on, and the load in OnEnable will not start a second one.
		polling = gameObject.activeInHierarchy;
		if (polling) { GoUtil.Delay(RefreshChat, 3.6f, true); }
	}
	
	private void InputSetActive(bool On)
	{
		activated = On;
		myInput.collider.enabled = On;
	}
	
	public void sendChat(string msg)
	{
		ZallaDexLogin.GameServer.sendChat(msg, ZallaDexLogin.ChatChannel.Guild, OnChatSent);
	}
	
	private void OnChatSent(string error, string message)
	{
		// The reply must be the new chat id written as an integer.
		if (error == null) { chatIDList.Add(int.Parse(message)); }
		else { TextEffect.Notice(TextLocalization.Language.text("reportFail")); }
	}

	public void OnInputChange()
	{
		// Input is cut to 140 characters, and a newline from Enter submits it.
		if (myInput.value.Length > 140) { myInput.value = myInput.value.Substring(0, 140); }
		if (myInput.value.Contains('\n')) { OnInputSubmit(); }
	}
	
	public void OnInputSubmit()
	{
		if (!activated) { return; }
		
		if (textList != null)
		{
			string postMsg = NGUIText.StripSymbols(myInput.value);
			if (!string.IsNullOrEmpty(postMsg))
			{
				// SEND RPC
				sendChat(postMsg);
				textList.Add(PXSave.instance.playerName + ": " + postMsg);

				myInput.value = string.Empty;
				myInput.isSelected = false;
			}
		}
	}
}
