using UnityEngine;

public class MjCheckLobby : MonoBehaviour
{

	// Use this for initialization
	void OnEnable ()
	{
	}
	
	void OnDisable ()
	{
	}
}
