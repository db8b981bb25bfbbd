using System.Collections.Generic;
using System.Linq;
using ZallaDexLogin;

/// <summary>
/// The mission lists that the panels show, taken from the server's daily missions and trophies
/// by their names: the VIP reward is the daily mission "DV…", the daily list the other daily
/// missions but the daily boss's ("D9…") and the shop's ("DSH…"); the tutorial the trophies
/// "M8…", the trophy list the others but the daily boss's ("M9…"). The lists hold the server's own
/// entries, so what a panel marks collected is marked on the server's list too; they are taken
/// again when the server's lists change.
/// </summary>
public static class NewAtvice {
	static object m_DailySource, m_TrophySource;
	static int m_DailyCount = -1, m_TrophyCount = -1;
	static DailyMission[] m_Daily, m_VIPTrophy;
	static ZallaDexLogin.Trophy[] m_Trophy, m_TeachTrophy;

	public static DailyMission[] Daily { get { TakeDaily(); return m_Daily; } }
	public static DailyMission[] VIPTrophy { get { TakeDaily(); return m_VIPTrophy; } }
	public static ZallaDexLogin.Trophy[] Trophy { get { TakeTrophy(); return m_Trophy; } }
	public static ZallaDexLogin.Trophy[] TeachTrophy { get { TakeTrophy(); return m_TeachTrophy; } }

	static void TakeDaily() {
		IEnumerable<DailyMission> _all = GameServer.Daily ?? Enumerable.Empty<DailyMission>();
		if (m_Daily != null && m_DailySource == (object)_all && m_DailyCount == _all.Count()) return;
		m_DailySource = _all;
		m_DailyCount = _all.Count();
		m_VIPTrophy = _all.Where(x => x.TrophyName.StartsWith("DV")).ToArray();
		m_Daily = _all.Where(x => !x.TrophyName.StartsWith("DV") && !x.TrophyName.StartsWith("D9") && !x.TrophyName.StartsWith("DSH")).ToArray();
	}

	static void TakeTrophy() {
		IEnumerable<ZallaDexLogin.Trophy> _all = GameServer.Trophy ?? Enumerable.Empty<ZallaDexLogin.Trophy>();
		if (m_Trophy != null && m_TrophySource == (object)_all && m_TrophyCount == _all.Count()) return;
		m_TrophySource = _all;
		m_TrophyCount = _all.Count();
		m_TeachTrophy = _all.Where(x => x.TrophyName.StartsWith("M8")).ToArray();
		m_Trophy = _all.Where(x => !x.TrophyName.StartsWith("M8") && !x.TrophyName.StartsWith("M9")).ToArray();
	}
}
