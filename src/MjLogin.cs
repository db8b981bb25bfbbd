using UnityEngine;
using ZallaDexLogin;

/// <summary>
/// The login screen's handler. The buttons of PXInit's normalLogin and newAccount panels sign in
/// through the game server (a new account, or the one kept here by "pid"), then the saved game is
/// asked for and the game starts with the server's language text.
/// </summary>
public class MjLogin : MonoBehaviour {
	public static bool newAccount;

	public void Login() {
		SignIn(PlayerPrefs.GetString("pid"));
	}

	public void NewAccount() {
		newAccount = true;
		SignIn(string.Empty);
	}

	void SignIn(string i_pid) {
		Loading.Show();
		GameServer.login(i_pid, OnLogin);
	}

	void OnLogin(string err, string message) {
		if (err != null) {
			newAccount = false;
			PXInit.OfflineStart(err);
			return;
		}
		PlayerPrefs.SetString("pid", message);
		PlayerPrefs.SetString("log", "1");
		if (!newAccount) {
			PXSave.cloudDataLoadRequest();
		}
		GameServer.getLanguage(OnLanguageLoaded);
	}

	void OnLanguageLoaded(string err, string message) {
		PXInit.StartGame(err == null ? message : string.Empty);
	}
}
