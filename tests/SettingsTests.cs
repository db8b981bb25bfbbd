/*
 * Tests the settings panel. Moving a slider sets the MasterAudio volume at once, as a preview.
 * Name tag and language change only on Apply, which stores them in SettingData, and closing
 * without Apply puts the music volume back. A restart checks that the applied volumes and language
 * are kept. The language also relabels texts, art paths and an owned artifact's result line.
 */
using DarkTonic.MasterAudio;
using SystemSettings;
using Xunit;

public class SettingsTests
{
	[Fact]
	public void VolumesAndLanguageAppliedChangeTheSoundAndLabelsAndAreKeptAfterARestart()
	{
		Play.NewAccount();
		// langButtons3 gives the English labels checked next.
		Play.Do("click m_SettingBtn", "type soundBar 0.4", "type musicBar 0.25", "click langButtons3", "click ApplyButton", "wait 1");
		Assert.Equal(new[] { 0.4f, 0.25f }, new[] { MasterAudio.MasterVolumeLevel, MasterAudio.PlaylistMasterVolume });
		Assert.Equal("Settings", Play.Label("SysSettingPanel/Title"));
		Assert.Equal("Turn videos on", Play.Label("VideoSwitch/m_txt"));
		// langButtons2 switches to Japanese, and art is loaded from the UI-jp path.
		Play.Do("click langButtons2", "click ApplyButton", "wait 1");
		Assert.Equal("設定", Play.Label("SysSettingPanel/Title"));
		Assert.Equal("[UI-jp/settingTitle]", Play.Label("SysSettingPanel/TitleArt"));
		Assert.Equal("動画をオンにする", Play.Label("VideoSwitch/m_txt"));
		Play.Do("click SysSettingPanel/CloseButton", "wait 31");

		// The volumes and language are checked after a full Play.Start, not only in memory.
		Play.Start();
		Play.Do("click LoginButton", "wait 5", "click m_SettingBtn");
		Assert.Equal(new[] { 0.4f, 0.25f }, new[] { MasterAudio.MasterVolumeLevel, MasterAudio.PlaylistMasterVolume });
		// The slider label shows its value in brackets.
		Assert.Equal("(0.25)", Play.Label("SysSettingPanel/musicBar"));
		Assert.Equal("設定", Play.Label("SysSettingPanel/Title"));
	}

	[Fact]
	public void SlidersOnlyPreviewAndNameTagAndLanguageWaitForApply()
	{
		Play.NewAccount();
		Play.Do("click m_SettingBtn", "type musicBar 0.5", "click nametagButtons2", "click langButtons2");
		Assert.Equal(0.5f, MasterAudio.PlaylistMasterVolume);
		Play.Do("click SysSettingPanel/CloseButton");
		// Closing without Apply undoes the 0.5 music preview.
		Assert.Equal(1f, MasterAudio.PlaylistMasterVolume);
		// The name tag and language clicked before closing were not kept.
		Assert.Equal(new object[] { 0, "en" }, new object[] { SettingData.instance.nametag, SettingData.instance.language });
		Play.Do("click m_SettingBtn", "click nametagButtons2", "click ApplyButton", "wait 1");
		Assert.Equal(1, SettingData.instance.nametag);
	}

	// The artifact is given as a bought one is (AFBuyItem.ItemBuyAF), through the game's own state.
	[Fact]
	public void AnOwnedArtifactsLabelsFollowTheLanguage()
	{
		Play.NewAccount();
		// The three data fields of artifact 1 are copied into owned slot 0, and the owned count is
		// set to 1.
		for (int i = 0; i < 3; i++) ArtifactForm.instance.m_AFHave[0, i] = ArtifactForm.instance.GetAFData(1, i);
		ArtifactForm.instance.m_AFHaveCount = 1;
		Play.Do("click m_AFUIMenuBut");
		// SetInfo(1) fills the first artifact row's labels from that data.
		PxTapGameControl.instance.m_Clontrol.m_ArtifactField.m_AFItem[0].SetInfo(1);
		Assert.EndsWith("%All damage", Play.Label("m_AFItem1/m_AFResult2"));
		Play.Do("click m_SettingBtn", "click langButtons1", "click ApplyButton", "wait 1");
		// After langButtons1 and Apply, the same result line reads in another language.
		Assert.EndsWith("%全傷害", Play.Label("m_AFItem1/m_AFResult2"));
	}
}
