/*
 * Checks the flying creature's reward: a gem offer taken through the ad and collected once, a
 * skill offer that shows and runs its buff, and the coin roll when every skill is busy, with the
 * VIP video switch on and off. Weights sets the offer weights on the creature's first reward
 * entry, and TapCreature waits for the next flight and taps it. Floated reads the floating text
 * panel for a given amount.
 */
using System.Linq;
using System.Threading.Tasks;
using ZallaDexLogin;
using Xunit;

public class FlyRewardTests
{
	const string Bird = "m_FlyReward1/m_Bakemono";

	// The creature's reward weights, as its inspector holds them.
	static FlyReward Weights(float i_skill, float i_coin, float i_gem)
	{
		// Changes the shared entry in place. A weight of 0 leaves that offer out; for example, (0,
		// 0, 1) makes gems the only offer.
		FlyReward fly = PxTapGameControl.instance.m_FlyReward[0];
		fly.m_addSkill = i_skill;
		fly.m_addCoin = i_coin;
		fly.m_addGem = i_gem;
		return fly;
	}

	// Waits for the creature's next flight (100 to 129 s after the last) and taps it once it has faded in;
	// a tap that freezes the game fails.
	static void TapCreature(int i_seed = -1)
	{
		Play.Do("wait 95");
		// After 95 s, polls in 0.5 s steps for up to 40 s, which covers the 100 to 129 s window of
		// the next flight.
		for (int i = 0; i < 80 && !WeekBossTests.Shown(Bird); i++) Play.Do("wait 0.5");
		Play.Do("wait 1.2");
		// Seeding Unity's random generator makes the roll after the tap repeatable, so a seeded
		// test can check an exact amount.
		if (i_seed >= 0) UnityEngine.Random.InitState(i_seed);
		// Runs the click on another task and gives up after 10 s, so a frozen game fails the test
		// instead of hanging it.
		Assert.True(Task.Run(() => Play.Do("click " + Bird)).Wait(10000), "the tap froze the game");
		Assert.False(WeekBossTests.Shown(Bird));
	}

	static bool Floated(string i_text)
	{
		// Matches lines that end in ": " plus the text, the form in which Host.Show lists labels.
		return Host.Show(Host.Find("FloatTextPanel")).Any(l => l.EndsWith(": " + i_text));
	}

	[Fact]
	public void TheGemOfferIsTakenThroughTheAdAndCollectedOnce()
	{
		Play.NewAccount();
		Weights(0, 0, 1);
		TapCreature();
		Assert.Equal("getGem1 ~ 10", Play.Label("m_GemUI/m_GemTxt"));
		Assert.False(WeekBossTests.Shown("m_RewardPanelUI/m_CollectBtn"));
		// The collect button only appears after the ad button is used, and the ad button is then
		// hidden.
		Play.Do("click m_RewardPanelUI/m_SeeBtn", "wait 1");
		Assert.True(WeekBossTests.Shown("m_RewardPanelUI/m_CollectBtn"));
		Assert.False(WeekBossTests.Shown("m_RewardPanelUI/m_SeeBtn"));
		int gems = int.Parse(Play.Label("m_GemUI/m_GemTxt").Substring("getGem".Length));
		Assert.InRange(gems, 1, 10);
		Play.Do("click m_RewardPanelUI/m_CollectBtn", "wait 5");
		Assert.Equal((35 + gems).ToString(), Play.Label("UI_Control/m_GemLabel"));
		// Collecting a second time adds nothing.
		Play.Do("click m_RewardPanelUI/m_CollectBtn", "wait 5");
		Assert.Equal((35 + gems).ToString(), Play.Label("UI_Control/m_GemLabel"));
	}

	[Fact]
	public void TheSkillOfferShowsTheTimeAndBonusOfTheBuffItRuns()
	{
		Play.NewAccount();
		// Puts skills 1 to 4 in state 4, busy, so the roll lands on the fifth skill's buff.
		for (int i = 1; i <= 4; i++) HeroSkillForm.instance.m_SkillState[i] = 4;
		ArtifactForm.instance.m_Skill6_HT = 20;
		ArtifactForm.instance.m_Skill6_CD = 50;
		HeroSkillForm.instance.m_HeroAddition[5] = 1.5f;
		Weights(1, 0, 0);
		TapCreature();
		// The time shown is the buff's duration times 1.2, halved.
		Assert.Equal("cohtap021:" + (HeroSkillForm.GetDurationTime(5) * 1.2f / 2).ToString() + TextLocalization.Language.text("sec"), Play.Label("m_SkillUI/m_SkillTimeTxt"));
		Assert.Equal("cohtap015300cohtap016", Play.Label("m_SkillUI/m_SkillMsgTxt"));
		Play.Do("click m_RewardPanelUI/m_SeeBtn", "wait 1", "click m_RewardPanelUI/m_CollectBtn");
		// The 300 coins named in the message are paid into the touch coins.
		Assert.Equal(300, PxTapGameControl.instance.m_TouchCoin);
		Assert.NotNull(Play.Label("m_BuffSkill5/m_BuffIcon5"));
		Play.Do("wait " + (HeroSkillForm.GetDurationTime(5) * 1.2f / 2 + 1));
		Assert.Null(Play.Label("m_BuffIcon5"));
	}

	[Fact]
	public void WithEverySkillBusyTheRollFromSkillOneGivesBoostedCoinsAlsoWithTheVipSwitchOn()
	{
		Play.NewAccount();
		for (int i = 1; i <= 5; i++) HeroSkillForm.instance.m_SkillState[i] = 4;
		Weights(1, 1, 0);
		PxTapGameControl.instance.m_BossMoney = 1;
		TapCreature(1);
		// With all five skills busy and seed 1, the skill roll pays 12 coins as floating text and
		// opens no panel.
		Assert.True(Floated("12"));
		Assert.False(WeekBossTests.Shown("m_RewardPanelUI"));

		// Without VIP the switch refuses with a notice; after 30 VIP is granted it turns videos
		// off.
		Play.Do("click VideoSwitch");
		Assert.Equal("VIPsw", Play.Label("TextEffect/m_NoticeTxt"));
		Assert.Equal("Turn videos on", Play.Label("VideoSwitch/m_txt"));
		GameServer.TestOnlyGrantVip(30);
		Play.Do("click VideoSwitch");
		Assert.Equal("Turn videos off", Play.Label("VideoSwitch/m_txt"));
		// Adding gem weight does not change what seed 1 pays here.
		Weights(1, 1, 5);
		PxTapGameControl.instance.m_BossMoney = 1;
		TapCreature(1);
		Assert.True(Floated("12"));
		Assert.False(WeekBossTests.Shown("m_RewardPanelUI"));
	}
}
