/*
 * Pulses a UI arrow: Update shows it while the scroll view's y stays below the message label
 * height minus 840, and a coroutine started on enable lowers its alpha by 0.05 per fixed step,
 * wrapping back to 1.
 */
using UnityEngine;
using System.Collections;

public class Arrow : MonoBehaviour {


	public UILabel m_Message;
	public UISprite m_Arror;
	public Transform m_ScrollView;


	void OnEnable() {
		StartCoroutine (ShowArrow ());
	}

	void Update(){
		if (m_ScrollView.localPosition.y < (m_Message.height - 840)) {
			m_Arror.SetActive(true);
		} else {
			m_Arror.SetActive(false);
		}
	}

	IEnumerator ShowArrow(){
		float _alpha = 1;
		while(true){
			if(m_Arror.gameObject.activeInHierarchy){
				if(_alpha <= 0){
					_alpha = 1;
				}else{				
					_alpha -= 0.05f;	
				}
				NguiUtil.SetColor(m_Arror, new Color(1,1,1,_alpha));
			}
			yield return new WaitForFixedUpdate();
		}
	}
}
