using UnityEngine;

/// <summary>
/// A lasting pooled effect (boss shadow, skill aura, tutorial finger): SetOpen shows it at a place
/// and it stays until SetClose.
/// </summary>
public class GFXS : MonoBehaviour {

	public void SetOpen(Vector3 i_Position)
	{
		transform.position = i_Position;
		gameObject.SetActive(true);
	}

	public void SetClose()
	{
		gameObject.SetActive(false);
	}

	public void SetScale(Vector3 i_Scale)
	{
		transform.localScale = i_Scale;
	}
}
