/*
 * Composes an in-game mail to a nine-digit player ID written as "123.456.789", optionally
 * attaching coins. Another panel may preset sendID before enabling; OnEnable prefills from it and
 * clears the other fields, and OnDisable resets it. Send validates and either sends at once or,
 * with coins, asks for confirmation at coinCost first; OnMailSent charges coins only after success
 * and starts a 120-second cooldown.
 */
using UnityEngine;
using System.Collections.Generic;

public class SendMail : MBehaviour {
	/// <summary>
	/// Param by others panel.
	/// </summary>
	public static int sendID = 0;

	public UIInput receiverID;
	public UIInput subject;
	public UIInput message;
	public UIInput coin;
	float timer = 0;
	int receiver;
	long coinSent;

	/// <summary>
	/// Gets the coin cost of send mail with coin.
	/// </summary>
	/// <value>The coin cost.</value>
	long coinCost {
		get {
			// Adds a 5% fee rounded up: 100 coins cost 105, 1 coin costs 1 + ceil(0.05) = 2.
			return coinSent + (long)Mathf.Ceil(coinSent * 0.05f);
		}
	}
	
	/// <summary>
	/// Raises the enable event.
	/// </summary>
	void OnEnable () {
		if (sendID > 100000000) {
			string idString = sendID.ToString();
			receiverID.value = idString.Substring(0,3) + '.' + idString.Substring(3,3) + '.' + idString.Substring(6,3);
		} else {
			receiverID.value = string.Empty;
		}
		subject.value = string.Empty;
		message.value = string.Empty;
		coin.value = string.Empty;
	}

	/// <summary>
	/// Raises the disable event.
	/// </summary>
	void OnDisable () {
		sendID = 0;
	}
	
	/// <summary>
	/// Maps ASCII and full-width digits to ASCII so IDs typed with either keyboard width are
	/// accepted; any other character is dropped by FixID.
	/// </summary>
	Dictionary<char, char> numDict = new Dictionary<char, char>() {
		{ '0', '0' },
		{ '1', '1' },
		{ '2', '2' },
		{ '3', '3' },
		{ '4', '4' },
		{ '5', '5' },
		{ '6', '6' },
		{ '7', '7' },
		{ '8', '8' },
		{ '9', '9' },
		{ '０', '0' },
		{ '１', '1' },
		{ '２', '2' },
		{ '３', '3' },
		{ '４', '4' },
		{ '５', '5' },
		{ '６', '6' },
		{ '７', '7' },
		{ '８', '8' },
		{ '９', '9' },
	};

	/// <summary>
	/// Fixs the ID input.
	/// </summary>
	public void FixID () {
		// Rebuilds the ID from digits only, adding a dot after the 3rd and 6th digit and stopping
		// at 11 characters: "１２３４５６７８９０" becomes "123.456.789", "1234" becomes "123.4", and "123"
		// first becomes "123." then loses the trailing dot.
		string cleanString = string.Empty;
		
		for (int i=0; i<receiverID.value.Length; ++i) {
			if (numDict.ContainsKey(receiverID.value[i])) {
				cleanString += numDict[receiverID.value[i]];
			}
			if (cleanString.Length == 3) cleanString += '.';
			if (cleanString.Length == 7) cleanString += '.';
			if (cleanString.Length >= 11) break;
		}
		
		if (cleanString.Length > 0 && cleanString[cleanString.Length-1] == '.') {
			cleanString = cleanString.Substring(0, cleanString.Length-1);
		}
		
		receiverID.value = cleanString;
	}

	/// <summary>
	/// Send this mail.
	/// </summary>
	public void Send () {
		// timer is set 120 unscaled seconds ahead after each successful send, so repeated sends
		// wait that long.
		if (Time.unscaledTime < timer) {
			TextEffect.Notice(TextLocalization.Language.text("waitResend"));
			return;
		}

		if (receiverID.value.Length != 11) {
			TextEffect.Notice(TextLocalization.Language.text("mailFailed"));
			return;
		}

		if (subject.value.Length == 0) {
			TextEffect.Notice(TextLocalization.Language.text("mailFailed"));
			return;
		}

		if (message.value.Length == 0) {
			TextEffect.Notice(TextLocalization.Language.text("mailFailed"));
			return;
		}

		receiver = 0;
		// A failed parse leaves 0, and an ID such as "012.345.678" parses to 12345678; both fall
		// under 100000000 and are refused.
		int.TryParse(receiverID.value.Replace(".", string.Empty), out receiver);
		if (receiver < 100000000) {
			TextEffect.Notice(TextLocalization.Language.text("mailFailed"));
			return;
		}

		// An empty or unparsable coin field leaves coinSent at 0, which sends straight away
		// without confirmation.
		long.TryParse(coin.value, out coinSent);
		if (coinSent == 0) {
			Loading.WaitShow();
			ZallaDexLogin.GameServer.sendMail(receiver, subject.value, message.value, coinSent, OnMailSent);
		} else {
			ConfirmationWindow.Create(TextLocalization.Language.text("confirmSendCoin"),
			     new ItemCost(InGameCurrency.coin, coinCost), OnConfirmSending);
		}
	}
	
	/// <summary>
	/// Raises the confirm sending event.
	/// </summary>
	/// <param name="confirm">If set to <c>true</c> confirm.</param>
	void OnConfirmSending (bool confirm) {
		if (confirm) {
			Loading.WaitShow();
			ZallaDexLogin.GameServer.sendMail(receiver, subject.value, message.value, coinSent, OnMailSent);
		}
	}

	/// <summary>
	/// Raises the mail sent event.
	/// </summary>
	/// <param name="error">Error.</param>
	/// <param name="message">Message.</param>
	void OnMailSent (string error, string message) {
		Loading.Hide();
		if (error != null) {
			TextEffect.Notice(TextLocalization.Language.text("mailFailed"));
		} else {
			if (coinSent > 0) {
				PXSave.pay(new ItemCost(InGameCurrency.coin, coinCost));
			}

			// Here message is the server reply string, not the message input field; only the part
			// before the first '|' is shown.
			string[] token = message.Split(new char[] {'|'});
			TextEffect.Notice(TextLocalization.Language.text("mailSent") + token[0]);
			SetActive(false);
			timer = Time.unscaledTime + 120;
		}
	}
}
