/*
 * Shows a leaderboard for one score key and one board type (me, friend or top). The first enable
 * builds a pool of 100 rows from the template and later redraws reuse it. The one-argument
 * showBoard overloads store the key or the type and redraw with the other kept, so key tabs and
 * type tabs combine. Each redraw fills the title, own score and own rank, fills rows from data
 * read from GameServer, hides unused rows and resets the scroll.
 */
using UnityEngine;

public class LeaderBoardController : MonoBehaviour {

	public UILabel boardName;
	public UILabel myRank;
	public UILabel myScore;
	public GameObject rowTemplate;
	public LeaderBoardRow[] rows;
	bool rowInited = false;
	public UIPanel scrollView;

	float rowHeight = 30;
	string scoreKey = "playerLvl";
	leaderboardType boardType = leaderboardType.me;
	void OnEnable () {
		// Row 0 is the template itself; the other 99 are clones under the same parent, built only
		// once because rowInited stays true.
		if(!rowInited) {
			rowInited = true;
			rows = new LeaderBoardRow[100];
			rows[0] = rowTemplate.GetComponent<LeaderBoardRow>();
			Vector3 pos = rowTemplate.transform.localPosition;
			Transform par = rowTemplate.transform.parent;
			for(int i=1;i<rows.Length;i++) {
				rows[i] = Instantiate(rowTemplate).GetComponent<LeaderBoardRow>();
				Transform mt = rows[i].transform;
				mt.parent = par;
				mt.localPosition = pos;
				mt.localScale = Vector3.one;
				// Each clone sits rowHeight times its index below the template, so row 5 is 150
				// units lower.
				mt.localPosition+=new Vector3(0,-rowHeight*i,0);
			}
		}	
		showBoard (scoreKey,boardType);
	}

	public void showBoard (string key) {
		scoreKey = key;
		showBoard (scoreKey,boardType);
	}
	
	public void showBoard (leaderboardType type) {
		boardType = type;
		showBoard (scoreKey,boardType);
	}
	
	public void showBoard (string key,leaderboardType type) {
		boardName.text = TextLocalization.Language.text(key)+TextLocalization.Language.text("ldrboard");
		ZallaDexLogin.Ranking[] data;
		int score = ZallaDexLogin.GameServer.readMyScore(key);
		// A score of 0 shows "- -"; for playerLvl a score of 12 shows "Lv12", for other keys just
		// "12".
		if(score==0)
			myScore.text = "- -";
		else
			myScore.text = (key=="playerLvl")?("Lv"+score):score.ToString();
		int rank = ZallaDexLogin.GameServer.readMyRank(key);
		// A rank of 0 shows "- -", rank 3 shows "No.3".
		myRank.text = rank == 0?"- -":"No."+rank;
		switch(type) {
		case leaderboardType.me:
			data = ZallaDexLogin.GameServer.readLeaderboard(key);
			// Entry i fills row i and rows from data.Length on are hidden; myIndex keeps the last
			// entry flagged isMe and stays 0 when none is.
			if(data!=null && data.Length>0) {
				int myIndex = 0;
				for(int i=0;i<data.Length;i++) {
					rows[i].setup("No."+data[i].rank,data[i].nick,data[i].score.ToString(),data[i].isMe);
					if(data[i].isMe)
						myIndex = i;
				}
				for(int i=data.Length;i<rows.Length;i++) {
					rows[i].disable();
				}
				// Adding the clip offset back to the panel position and zeroing it undoes any
				// scrolling, since the panel moves and its clip offset shifts by the opposite
				// amount.
				scrollView.cachedTransform.localPosition+=new Vector3(scrollView.clipOffset.x,scrollView.clipOffset.y,0);
				scrollView.clipOffset=Vector2.zero;
				// Only when the player's row is past index 11 is the view scrolled so that row
				// sits third from the top: myIndex 20 moves the panel up 18 × 30 = 540 and sets
				// clip offset y to -540.
				if(myIndex>11) {
					
					scrollView.cachedTransform.localPosition+=new Vector3(0,rowHeight*Mathf.Max(0,myIndex-2),0);
					scrollView.clipOffset=new Vector2(0,-rowHeight*Mathf.Max(0,myIndex-2));
				}
			
			} else {
				for(int i=0;i<rows.Length;i++) {
					rows[i].disable();
				}		
				scrollView.cachedTransform.localPosition+=new Vector3(scrollView.clipOffset.x,scrollView.clipOffset.y,0);
				scrollView.clipOffset=Vector2.zero;
			}
			break;
		case leaderboardType.friend:
			data = ZallaDexLogin.GameServer.readLeaderboardFriends(key);
			if(data!=null && data.Length>0) {
				int myIndex = 0;
				for(int i=0;i<data.Length;i++) {
					rows[i].setup("No."+data[i].rank,data[i].nick,data[i].score.ToString(),data[i].isMe);
					if(data[i].isMe)
						myIndex = i;
				}
				for(int i=data.Length;i<rows.Length;i++) {
					rows[i].disable();
				}
				scrollView.cachedTransform.localPosition+=new Vector3(scrollView.clipOffset.x,scrollView.clipOffset.y,0);
				scrollView.clipOffset=Vector2.zero;
				if(myIndex>11) {
					
					scrollView.cachedTransform.localPosition+=new Vector3(0,rowHeight*Mathf.Max(0,myIndex-2),0);
					scrollView.clipOffset=new Vector2(0,-rowHeight*Mathf.Max(0,myIndex-2));
				}
				
			} else {
				for(int i=0;i<rows.Length;i++) {
					rows[i].disable();
				}				
				scrollView.cachedTransform.localPosition+=new Vector3(scrollView.clipOffset.x,scrollView.clipOffset.y,0);
				scrollView.clipOffset=Vector2.zero;
			}
			break;
		// The top board never highlights a row and never auto-scrolls.
		case leaderboardType.top:
			data = ZallaDexLogin.GameServer.readLeaderboardTop(key);
			if(data!=null && data.Length>0) {
				for(int i=0;i<data.Length;i++) {
					rows[i].setup("No."+data[i].rank,data[i].nick,data[i].score.ToString(),false);
				}
				for(int i=data.Length;i<rows.Length;i++) {
					rows[i].disable();
				}
				scrollView.cachedTransform.localPosition+=new Vector3(scrollView.clipOffset.x,scrollView.clipOffset.y,0);
				scrollView.clipOffset=Vector2.zero;
			} else {
				for(int i=0;i<rows.Length;i++) {
					rows[i].disable();
				}
				scrollView.cachedTransform.localPosition+=new Vector3(scrollView.clipOffset.x,scrollView.clipOffset.y,0);
				scrollView.clipOffset=Vector2.zero;
			}	
			break;
		}			
	
	}
}
