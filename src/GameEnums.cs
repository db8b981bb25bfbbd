/// <summary>
/// A reward's rewardType as the server sends it: 0 is a currency (rewardEnum says which),
/// anything else an item.
/// </summary>
public enum RewardType {
	CURRENCY = 0,
}

/// <summary>
/// Which list a FriendButt row is shown in; it decides the row's buttons.
/// </summary>
public enum FriendPanelType {
	Friend,
	Search,
	Invite,
	Battle,
}

/// <summary>
/// The three ways a leaderboard is seen: around the player, among friends, or the top.
/// </summary>
public enum leaderboardType {
	me,
	friend,
	top,
}
