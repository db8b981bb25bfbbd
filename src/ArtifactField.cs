/*
 * Shows the owned crystal total on its label each time OpenUI activates the panel; CloseUI only
 * deactivates it.
 */
using UnityEngine;
using Com.Proto.LBSS;
using TextLocalization;

public class ArtifactField : MonoBehaviour {
	public UILabel m_AFValue;
	public AFBuyItem m_AFBuyItem;
	public AFItem[] m_AFItem;

	public void OpenUI () {
		m_AFValue.text = ACValue.instance.SetString(PXSave.instance.TransCrystal);		
		gameObject.SetActive (true);
	}
	
	public void CloseUI () {
		gameObject.SetActive (false);
	}
}
