using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using ZallaDexLogin;

public class MissionTests
{
	// Ten kills or more, reported to the server: the daily mission and the trophy are collected once each,
	// their rows move on to the pair's and the group's next one, and an unfinished one is refused; a cloned
	// row, reached by its number, collects its own mission.
	[Fact]
	public void KillsAchieveADailyMissionAndATrophyThatAreCollectedOnce()
	{
		Play.NewAccount();
		Play.Do("click CheckinTab/CloseButton", "tap 800", "wait 30", "click m_DailyBtn");
		Assert.Equal("D0001", Play.Label("DailyPanel/button/desLabel"));
		Assert.Equal("collect", Play.Label("DailyPanel/button/collectLabel"));
		Play.Do("click DailyPanel/button/collectButton", "wait 1");
		Assert.Equal("37", Play.Label("UI_Control/m_GemLabel"));
		Assert.Equal("D0002", Play.Label("DailyPanel/button/desLabel"));
		Assert.EndsWith("/100", Play.Label("DailyPanel/button/collectLabel"));
		Play.Do("click DailyPanel/button/collectButton", "wait 1");
		Assert.Equal("37", Play.Label("UI_Control/m_GemLabel"));
		Assert.Contains("desLabel: D0031", Play.Do("show DailyPanel/button(Clone)#3"));
		Play.Do("click DailyPanel/button(Clone)/collectButton#3", "wait 1");
		Assert.Contains("desLabel: D0032", Play.Do("show DailyPanel/button(Clone)#3"));

		Play.Do("click DailyPanel/CloseButton", "click m_TrophyBtn");
		Assert.True(int.Parse(Play.Label("TrophyPanel/KillCount")) >= 10);
		Assert.Equal("collect", Play.Label("TrophyPanel/button/collectLabel"));
		Play.Do("click TrophyPanel/button/collectButton", "wait 1");
		Assert.Equal("42", Play.Label("TrophyPanel/gemValue"));
		Assert.Equal("M0002", Play.Label("TrophyPanel/button/desLabel"));
		Assert.True(GameServer.Trophy.First(t => t.TrophyName == "M0001").collected);
	}

	// A daily list of another length than seven rows opens again without an error.
	[Fact]
	public void ADailyListOfSixRowsOpensAgain()
	{
		Play.NewAccount();
		GameServer.Daily = GameServer.Daily.Skip(2).ToArray();
		List<string> log = new List<string>();
		Action<string> keep = Engine.Log;
		Engine.Log = log.Add;
		try { Play.Do("click CheckinTab/CloseButton", "click m_DailyBtn", "click DailyPanel/CloseButton", "click m_DailyBtn"); }
		finally { Engine.Log = keep; }
		Assert.DoesNotContain(log, l => l.Contains("Exception"));
		Assert.Equal("D0011", Play.Label("DailyPanel/button/desLabel"));
	}

	// Scrolled past two and a half rows, the trophy list moves on one group and its content back one row;
	// scrolled back under one and a half, it moves back.
	[Fact]
	public void ScrolledTrophyListMovesOnOneGroupAndBack()
	{
		Play.NewAccount();
		Play.Do("click CheckinTab/CloseButton", "click m_TrophyBtn", "scroll TrophyPanel/myPanel 0 300");
		Assert.Equal(300 - Scene.Get<TrophyPanel>().rowHeight, Host.Find("TrophyPanel/myPanel").transform.localPosition.y, 3);
		Assert.Equal("M0011", Play.Label("TrophyPanel/button/desLabel"));
		Play.Do("scroll TrophyPanel/myPanel 0 -150");
		Assert.Equal("M0001", Play.Label("TrophyPanel/button/desLabel"));
	}
}
