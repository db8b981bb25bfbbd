/*
 * Runs a support chat panel: each enable hides the input, clears the list and requests the Q&A
 * history, and the load callback prints a greeting, then the entries from last array index to
 * first, then shows the input.
 */
using UnityEngine;

public class BugReportController : MonoBehaviour {

	public UITextList textList;
	public BugReportInput myInput;
	bool firstEnq;
	void OnEnable () {
		myInput.setActive(false);
		textList.Clear();
		ZallaDexLogin.GameServer.getQnA(OnQnALoaded);
		firstEnq = true;
	}
	void OnQnALoaded (string error,string message) {
		if(error==null) {
			textList.Add("[FFAA00]"+TextLocalization.Language.text("bugreportGreet")+"[-]");
			for(int i= ZallaDexLogin.GameServer.QnA.Length-1;i>=0;i--) {
				textList.Add((ZallaDexLogin.GameServer.QnA[i].isQuery?PXSave.instance.playerName:TextLocalization.Language.text("customerService"))+": "+ZallaDexLogin.GameServer.QnA[i].message);
			}
			myInput.setActive(true);
		}
	}

	public void sendQnA (string msg) {
		ZallaDexLogin.GameServer.sendQnA(msg,OnQnASent);
	}
	void OnQnASent (string error,string message) {
		// firstEnq is reset on every enable, so the auto-reply line appears after the first send
		// of each opening, whatever the send result.
		if(firstEnq) {
			textList.Add("[FFAA00]"+TextLocalization.Language.text("bugreportAutoReply")+"[-]");
			firstEnq = false;
		}
	}
}
