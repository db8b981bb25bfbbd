/*
 * A fresh game with no stored id offers New Account; creating one reaches the battle, and one kill
 * moves level points from 0 / 10 to 1 / 10. After Play.Start the login screen shows the stored pid
 * and signs back into that progress.
 */
using UnityEngine;
using Xunit;

public class LoginTests
{
	[Fact]
	public void NewAccountReachesTheBattleScreenAndSignsInAgainByItsId()
	{
		Play.Fresh();
		Assert.Equal("New Account", Play.Label("PXInit/idLabel"));
		Play.Do("click NewAccountButton", "wait 1", "click CloseButton", "wait 5");
		Assert.Equal("1", Play.Label("UI_Control/m_LevelLabel"));
		Assert.EndsWith(" HP", Play.Label("UI_Control/m_BakemonoHP"));
		Assert.Equal("0 / 10", Play.Label("UI_Control/m_LevelPointLabel"));
		Play.Do("tap 40", "wait 3");
		Assert.Equal("1 / 10", Play.Label("UI_Control/m_LevelPointLabel"));
		string id = PlayerPrefs.GetString("pid");

		Play.Start();
		Assert.Equal("ID: " + id, Play.Label("PXInit/idLabel"));
		Play.Do("click LoginButton", "wait 5");
		Assert.Equal("1 / 10", Play.Label("UI_Control/m_LevelPointLabel"));
	}
}
