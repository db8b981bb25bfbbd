/*
 * Runs the startup screen. Awake sorts the screen shape, loads the audio scene once, settles the
 * language (a saved "lang" preference beats the system language), sets the logo and registers with
 * GameServer and the ads controller. Start launches the version and terms checks and asks for a
 * key update, whose callback shows the returning-player or new-account UI and applies volumes.
 * StartGame then appends language data, may wait on the pass panel, initialises purchases, waits
 * for the save to load and hands off to PxTapGameControl before hiding this object.
 */
using UnityEngine;
using System.Collections;

using ZalladexConnection;
using ZalladexIAP;

using ZallaDexAds;
using ZallaDexLogin;

using GameSecurity;

using SystemSettings;

public class PXInit : MonoBehaviour
{
    /// <summary>
    /// Passed to GameServer.setGame and sent as the "game" field in both web checks.
    /// </summary>
    const string Key = "YOUR_GAME_KEY";

    /// <summary>
    /// Set in Awake and cleared in OnDisable and Restart. The static StartGame and OfflineStart go
    /// through it, so this object must still be active when they run.
    /// </summary>
    public static PXInit instance;
    /// <summary>
    /// Static, so the flag outlives a scene reload and Restart does not load the audio scene a
    /// second time.
    /// </summary>
    public static bool audioLoaded;
    /// <summary>
    /// Compared against the version number the version check returns.
    /// </summary>
    public static int versionCode = 10;

	public UILabel idLabel;
	public UILabel verLabel;
	public GameObject offlineAlert;
	public GameObject oldVerAlert;
	public GameObject normalLogin;
	public GameObject newAccount;
	public GameObject passPanel;
	public PXHUD HUD;
    public UITexture logoTexture;
    public string ver = string.Empty;
    public GameObject checkPanel;
    public UILabel checkPanelLabel;

    string languageFile;
    /// <summary>
    /// Set to true after the key request returns, whether it succeeded or failed.
    /// </summary>
    bool keyUpdated; 

    void Awake()
    {
        instance = this;
        Time.timeScale = 1;
        Application.targetFrameRate = 30;
        Screen.sleepTimeout=SleepTimeout.NeverSleep;
        AndroidQuitDialog.SetActive(true);

        //確認Screen
        float screenNum = (float)Screen.width / (float)Screen.height;
        if (screenNum < 0.5f)
        {
            PxTapGameControl.instance.m_Screen = PxTapGameControl.ScreenRatio.NewMobile1;
        }
        else if (screenNum == 0.5f)
        {
            PxTapGameControl.instance.m_Screen = PxTapGameControl.ScreenRatio.NewMobile2;
        }
        else if (screenNum > 0.5f && screenNum < 0.6f)
        {
            PxTapGameControl.instance.m_Screen = PxTapGameControl.ScreenRatio.Mobile;
        }
        else
        {
            PxTapGameControl.instance.m_Screen = PxTapGameControl.ScreenRatio.Table;
        }
        if (!audioLoaded)
        {
            // Also checks the scene itself, so it is not added a second time if it is already
            // loaded.
            if (!UnityEngine.SceneManagement.SceneManager.GetSceneByName("audio").isLoaded)
            {
                UnityEngine.SceneManagement.SceneManager.LoadScene("audio", UnityEngine.SceneManagement.LoadSceneMode.Additive);
            }
            audioLoaded = true;
        }
        //檢查系統語言有沒有儲存到遊戲裡面
        if (Application.systemLanguage == SystemLanguage.Japanese)
        {
            SettingData.instance.language = "jp";
        }
        else if (Application.systemLanguage == SystemLanguage.ChineseTraditional || Application.systemLanguage == SystemLanguage.ChineseSimplified || Application.systemLanguage == SystemLanguage.Chinese)
        {
            SettingData.instance.language = "zh-tw";
        }
        else
        {
            SettingData.instance.language = "en";
        }

        // Any other saved value, including an empty one, keeps the language taken from the system.
        if (PlayerPrefs.GetString("lang") == "zh-tw")
        {
            SettingData.instance.language = "zh-tw";
        }
        else if (PlayerPrefs.GetString("lang") == "en")
        {
            SettingData.instance.language = "en";
        }
		else if (PlayerPrefs.GetString("lang") == "jp")
        {
            SettingData.instance.language = "jp";
        }

        // Any language without its own logo falls back to the zh-tw logo.
        if (SettingData.instance.language == "zh-tw")
        {
            logoTexture.mainTexture = Resources.Load("Logo/LogoTw") as Texture;
        }
        else if (SettingData.instance.language == "en")
        {
            logoTexture.mainTexture = Resources.Load("Logo/LogoEn") as Texture;
        }
        else if (SettingData.instance.language == "jp")
        {
            logoTexture.mainTexture = Resources.Load("Logo/LogoJp") as Texture;
        }
        else
        {
            logoTexture.mainTexture = Resources.Load("Logo/LogoTw") as Texture;
        }

		GameServer.setGame(Key, ver);
		
		verLabel.text = ver;
		
		string AdsID = "YOUR_ADS_ID";

        ZallaDexAds.AdsController.init(AdsID);
    }

    private static void OnTapjoyConnect()
    {
    }


    void Start()
    {
		// Both web checks run as separate coroutines, alongside the key update below.
		StartCoroutine(VersionChecker(Key) );
		StartCoroutine(TermsChecker(Key));
        keyUpdated = false;
		GameServer.updatePKey(pKeyUpdated);
    }

    void pKeyUpdated(string error, string message)
    {
        if (error == null)
        {
            // setkey runs only when the request succeeded, but the login UI below appears either
            // way.
            ZalladexConnection.TcpNetwork.instance.setkey();
        }
        keyUpdated = true;

		// A stored "log" key marks a returning player. The label shows the stored "pid" when
		// playerID is empty, and the saved volumes are restored.
		if (PlayerPrefs.HasKey("log"))
        {
            idLabel.text = PXSave.instance.playerID == string.Empty ? "ID: " + PlayerPrefs.GetString("pid") : "ID: " + PXSave.instance.playerID;
            normalLogin.SetActive(true);
            newAccount.SetActive(false);
            SystemSettings.SettingData.instance.sfxVolume = PlayerPrefs.GetFloat("sound");
            SystemSettings.SettingData.instance.musicVolume = PlayerPrefs.GetFloat("music");
        }
        else
        {
			normalLogin.SetActive(false);
			newAccount.SetActive(true);
			SettingData.instance.sfxVolume = 1;
			SettingData.instance.musicVolume = 1;
			idLabel.text = "New Account";
		}
		
		SoundSettings.SetVolume(SettingData.instance.sfxVolume, SettingData.instance.musicVolume);
        DarkTonic.MasterAudio.MasterAudio.ChangePlaylistByName("Game", true);
    }
	
	// display if client version is old version automatically
    IEnumerator VersionChecker(string gameID)
    {
        WWWForm form = new WWWForm();
        form.AddField("game", gameID);
        WWW wwwPost = new WWW("http://www.studio-games.example/versionCheck.php", form);

        // Waits one frame before waiting for the request to finish.
        yield return null;
        yield return wwwPost;

        if (wwwPost.error == null)
        {
            int currentVer = 0;
            // Text that does not parse leaves currentVer at 0, which never exceeds versionCode, so
            // no alert is shown.
            int.TryParse(wwwPost.text, out currentVer);

            if (currentVer > PXInit.versionCode)
            {
                // Hides the login panel's parent, shows the old-version alert and schedules
                // DownloadNewVersion through GoUtil.Delay.
                normalLogin.transform.parent.gameObject.SetActive(false);
                oldVerAlert.SetActive(true);
                GoUtil.Delay(DownloadNewVersion, 2, true);
            }
        }
        wwwPost.Dispose();
    }
	

    public static void StartGame(string languagefile)
    {
        // An empty language file name skips the append.
        if (languagefile.Length > 0)
        {
            TextLocalization.Language.appendLanguage(languagefile);
        }

        // New accounts see the pass panel before the game starts.
        if (MjLogin.newAccount)
        {
            instance.StartCoroutine(instance.showPass());
        }
        else
        {
            instance.StartCoroutine(instance.StartGameC());
        }
    }

    public static void OfflineStart(string error)
    {
        // Only the offline alert is shown; the error text is not displayed.
        Loading.Hide();
        instance.offlineAlert.SetActive(true);
    }

	IEnumerator showPass()
	{
		Loading.Hide();
		passPanel.SetActive(true);
		
		yield return null;
		
		// Waits until other UI deactivates the pass panel.
		yield return new WaitWhile(() => passPanel.activeSelf);
		
		Loading.Show();
        Loading.ShowProgress(0.05f);
		
		StartCoroutine(StartGameC());
	}

    IEnumerator StartGameC()
    {
        // Registers the gem product ids, with P5UI_210_Mall handling completed transactions.
        IapController.instance.Init(new string[]{"ss3.gem.10", "ss3.gem.60", "ss3.gem.120", "ss3.gem.300", "ss3.gem.600", "ss3.gem.850"}, OnIapInited, P5UI_210_Mall.OnTransactionCompleted);

        // Waits until the save reports loaded (LoadCheck non-zero); a new account does not wait.
        // The flag is then cleared so a later pass through here waits for loading.
        yield return new WaitWhile(() => PXSave.instance.LoadCheck == 0 && !MjLogin.newAccount);
        MjLogin.newAccount = false;

        PXSave.UpdateStats(GameServer.playerStats);

        LoadLevel();
    }

    private void OnIapInited(string error, string message)
    {
    }

    void OnDisable()
    {
        instance = null;
    }

    public void LoadLevel()
    {
        HUD.Init();
        PxTapGameControl.instance.StartGame();
        
        // Deactivating this object triggers OnDisable, which clears instance.
        this.gameObject.SetActive(false);
    }

    public void Restart()
    {
        // Releases the server and text-effect state before reloading scene index 1, and Awake then
        // sets instance again.
        GameServer.Release();
        TextEffect.Release();
        instance = null;

        UnityEngine.SceneManagement.SceneManager.LoadScene(1);
    }

    IEnumerator TermsChecker(string gameID)
    {


        WWWForm form = new WWWForm();
        form.AddField("game", gameID);

        // The request is skipped once checkYes has stored the agreement.
        if (PlayerPrefs.HasKey("LeaderBoardCheck") && PlayerPrefs.GetString("LeaderBoardCheck") == "true")
        {
            PxTapGameControl.DeBug("已同意確認過上傳紀錄到排行榜");
        }
        else
        {
            WWW wwwPost = new WWW("http://www.studio-games.example/termsCheck.php", form);

            yield return wwwPost;

            if (wwwPost.error == null)
            {
                // Shows the terms text from the server; checkYes records agreement and closes the
                // panel.
                checkPanel.SetActive(true);
                checkPanelLabel.text = wwwPost.text;

                PxTapGameControl.DeBug("第一次彈出確認視窗 : \n"+wwwPost.text);

            }
            else
            {
                PxTapGameControl.DeBug("第2次no彈出視窗");
            }
            wwwPost.Dispose();
        }
    }

    public void checkYes()
    {
        PlayerPrefs.SetString("LeaderBoardCheck", "true");
        checkPanel.SetActive(false);
    }

    public void DownloadNewVersion()
    {
        Application.OpenURL("http://www.studio-games.example/Qrcode/ShepherdSaga3.php");
    }
}
