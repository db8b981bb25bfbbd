using UnityEngine;

/// <summary>
/// A one-shot pooled effect: Setup plays it at a place, and it hides itself after lifeTime
/// seconds (0 or less: it stays until hidden).
/// </summary>
public class GFX : MonoBehaviour {

	public float lifeTime = 1f;

	private float m_Life;

	/// <summary>
	/// An effect still playing is switched off first, so it starts over.
	/// </summary>
	public void Setup(Vector3 i_Position)
	{
		if (gameObject.activeSelf)
		{
			gameObject.SetActive(false);
		}
		transform.position = i_Position;
		gameObject.SetActive(true);
	}

	void OnEnable()
	{
		m_Life = lifeTime;
	}

	void Update()
	{
		if (lifeTime <= 0) return;
		m_Life -= Time.deltaTime;
		if (m_Life <= 0)
		{
			gameObject.SetActive(false);
		}
	}
}
