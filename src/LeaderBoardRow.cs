/*
 * Fills one leaderboard row's rank, name and score labels, colours all three red for the player's
 * own entry or black otherwise, and activates the row; disable hides it.
 */
using UnityEngine;

public class LeaderBoardRow : UnityEngine.MonoBehaviour {

	public UILabel rank;
	public UILabel playerName;
	public UILabel score;

	public void setup (string _rank, string _name, string _score,bool isMe = false) {
		rank.text = _rank;
		playerName.text = _name;
		score.text = _score;

		rank.color = isMe?Color.red:Color.black;
		playerName.color = isMe?Color.red:Color.black;
		score.color = isMe?Color.red:Color.black;
		gameObject.SetActive(true);
	}

	public void disable () {
		gameObject.SetActive(false);
	}
}
