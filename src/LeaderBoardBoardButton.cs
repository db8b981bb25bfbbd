/*
 * One tab in a group of board-type tabs: pressing plays Click and selects it, tinting it brown,
 * turning each neighbor white and asking the controller to redraw with this board type; the
 * default tab starts brown.
 */
using UnityEngine;

public class LeaderBoardBoardButton : UnityEngine.MonoBehaviour {

	public UISprite mySprite;
	public LeaderBoardController boardController;
	public leaderboardType type;
	public bool defaultButton;
	public LeaderBoardBoardButton[] neigbor = new LeaderBoardBoardButton[2];
	static Color brown = new Color (0xE1 / 255.0f, 0xC8 / 255.0f, 0x96 / 255.0f);

	void Start () {
		if(defaultButton) {
			mySprite.color = brown;
		}
	}

	void OnPress (bool pressed) {
		if(pressed) {
			DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Click");
			select ();
		}
	}

	public void deselect () {
		mySprite.color = Color.white;
	}
	public void select () {
		mySprite.color = brown;
		for(int i=0;i<neigbor.Length;i++) {
			neigbor[i].deselect();
		}
		boardController.showBoard(type);
	}
}
