using UnityEngine;
using Xunit;
using ZallaDexLogin;

public class TutorialTests
{
	static GameObject Mask { get { return Scene.Get<TeachTask>().m_UIMaskObj; } }

	// A new player sees the first mission (kill a monster, the finger on it); done and back at the
	// next start it is collected, and the second mission appears.
	[Fact]
	public void FirstMissionIsShownDoneCollectedAndTheSecondAppears()
	{
		Play.NewAccount();
		Assert.Equal("M8001", Play.Label("m_MessageObj/m_MissonNameTxt"));
		Assert.Equal("notcollect", Play.Label("m_MessageObj/m_CollectBtnTxt"));
		Play.Do("click CheckinTab/CloseButton", "click m_MessageObj/m_CollectBtn", "click m_MessageObj/m_CloseBtn", "wait 0.1");
		Assert.Equal("35", Play.Label("UI_Control/m_GemLabel"));
		Assert.True(Mask.activeSelf);
		Play.Do("tap 80", "wait 30");

		Play.Start();
		Play.Do("click LoginButton", "wait 5");
		Assert.Equal("collect", Play.Label("m_MessageObj/m_CollectBtnTxt"));
		Play.Do("click m_MessageObj/m_CollectBtn", "wait 1");
		Assert.Equal("40", Play.Label("UI_Control/m_GemLabel"));
		Assert.Equal("M8002", Play.Label("m_MessageObj/m_MissonNameTxt"));
	}

	// The first mission, done in play, is offered in the same run; collecting it takes the mask and
	// the finger away.
	[Fact]
	public void FirstMissionDoneInPlayIsCollectedInTheSameRun()
	{
		Play.NewAccount();
		Play.Do("click CheckinTab/CloseButton", "click m_MessageObj/m_CloseBtn", "wait 0.1");
		Assert.Equal("[Finger]", Play.Label("ObjectPool/Finger"));
		Play.Do("tap 80", "wait 30");
		Assert.Equal("collect", Play.Label("m_MessageObj/m_CollectBtnTxt"));
		Play.Do("click m_MessageObj/m_CollectBtn", "wait 1");
		Assert.Equal("40", Play.Label("UI_Control/m_GemLabel"));
		Assert.Equal("M8002", Play.Label("m_MessageObj/m_MissonNameTxt"));
		Assert.False(Mask.activeSelf);
		Assert.Null(Play.Label("ObjectPool/Finger"));
	}

	// The VIP reward: refused while not VIP; once VIP (a purchase, granted here by the test), a
	// double press pays once and counts one day.
	[Fact]
	public void VipRewardIsClaimedOnceAndCountsOneDay()
	{
		Play.NewAccount();
		Play.Do("click CheckinTab/CloseButton", "click m_DailyBtn", "click VIPButt/Btn", "wait 1");
		Assert.Equal("0/1", Play.Label("VIPButt/Progress"));
		Assert.Equal("35", Play.Label("UI_Control/m_GemLabel"));
		GameServer.TestOnlyGrantVip(3);
		Play.Do("click DailyPanel/CloseButton", "click m_DailyBtn");
		Assert.Equal("1/1", Play.Label("VIPButt/Progress"));
		Play.Do("click VIPButt/Btn", "click VIPButt/Btn", "wait 1");
		Assert.Equal("55", Play.Label("UI_Control/m_GemLabel"));
		Assert.Equal("collected", Play.Label("VIPButt/Progress"));
		Assert.Equal(2, GameServer.Achieve["vip"].AsInt);
	}
}
