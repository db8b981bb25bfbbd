using UnityEngine;

/// <summary>
/// MonoBehaviour with the shorthand its subclasses use to show or hide their own object.
/// </summary>
public class MBehaviour : MonoBehaviour {

	public void SetActive(bool i_Active)
	{
		gameObject.SetActive(i_Active);
	}
}
