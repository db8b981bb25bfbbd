using Xunit;

// Fight the stage boss, let its time run out, challenge it again, give up.
public class BossTests
{
	static void TapToTheBoss()
	{
		for (int i = 0; i < 60 && Play.Label("UI_Control/m_LevelPointLabel") != "BOSS"; i++) Play.Do("tap 20");
		Play.Do("wait 2");
		Assert.Equal("BOSS", Play.Label("UI_Control/m_LevelPointLabel"));
	}

	[Fact]
	public void TheBossRunsOffWhenTimeRunsOutComesBackOnTheButtonAndDiesInTime()
	{
		Play.NewAccount();
		TapToTheBoss();
		Assert.Equal("MINI", Play.Label("UI_Control/m_LevelLabel"));
		Assert.Equal("Exit", Play.Label("m_BossBut/m_BossButtxt"));
		Assert.InRange(float.Parse(Play.Label("m_BossTimeTxt")), 25f, 29f);
		string boss = Play.Label("UI_Control/m_BakemonoName");
		Play.Do("wait 36");
		Assert.Equal("9 / 10", Play.Label("UI_Control/m_LevelPointLabel"));
		Assert.Equal("1", Play.Label("UI_Control/m_LevelLabel"));
		Assert.Equal("Boss", Play.Label("m_BossBut/m_BossButtxt"));
		Assert.Null(Play.Label("m_BossTimeTxt"));

		// Challenged again, the same boss comes back with full HP and a new timer.
		Play.Do("click m_BossBut", "wait 6");
		Assert.Equal("BOSS", Play.Label("UI_Control/m_LevelPointLabel"));
		Assert.Equal(boss, Play.Label("UI_Control/m_BakemonoName"));
		Assert.Equal("58 HP", Play.Label("UI_Control/m_BakemonoHP"));
		Assert.InRange(float.Parse(Play.Label("m_BossTimeTxt")), 25f, 29f);
		for (int i = 0; i < 10 && Play.Label("UI_Control/m_LevelLabel") != "2"; i++) Play.Do("tap 10");
		Assert.Equal("2", Play.Label("UI_Control/m_LevelLabel"));
		Assert.Equal(1d, (double)PXSave.instance.KillBossCount);
		Assert.Null(Play.Label("m_BossButtxt"));
	}

	[Fact]
	public void GivingUpAFightSendsTheBossOffAndLeavesTheButtonToComeBack()
	{
		Play.NewAccount();
		TapToTheBoss();
		Play.Do("tap 5", "click m_BossBut", "wait 6");
		Assert.Equal("9 / 10", Play.Label("UI_Control/m_LevelPointLabel"));
		Assert.Equal("Boss", Play.Label("m_BossBut/m_BossButtxt"));
		Assert.Null(Play.Label("m_BossTimeTxt"));
		Assert.Equal(0d, (double)PXSave.instance.KillBossCount);
		Assert.True(PXSave.instance.IsKillBoss);
		// A normal monster stands and counts no points while the boss waits for the button.
		for (int i = 0; i < 5; i++) Play.Do("tap 20");
		Play.Do("wait 2");
		Assert.Equal("9 / 10", Play.Label("UI_Control/m_LevelPointLabel"));
		Assert.True(PXSave.instance.KillBakemonoCount > 10f);
	}
}
