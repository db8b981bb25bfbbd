using UnityEngine;

/// <summary>
/// Shakes the game camera: for m_Duration seconds it swings by the offset and tilt given,
/// flipping side each frame and dying away, then it is put back where it was. It rides on the
/// camera (PxTapGameControl.m_SheepCamera), added there on the first shake.
/// </summary>
public class CameraShake : MonoBehaviour {

	private static CameraShake m_Instance;

	public float m_Duration = 0.3f;

	private Vector3 m_Amount;
	private Vector3 m_Rotation;
	private Vector3 m_StartPos;
	private Vector3 m_StartAngles;
	private float m_Timer;
	private float m_Side = 1f;

	public static void shake(Vector3 i_Amount, Vector3 i_Rotation)
	{
		if (m_Instance == null)
		{
			if (PxTapGameControl.instance == null || PxTapGameControl.instance.m_SheepCamera == null) return;
			m_Instance = PxTapGameControl.instance.m_SheepCamera.gameObject.AddComponent<CameraShake>();
		}
		m_Instance.Begin(i_Amount, i_Rotation);
	}

	/// <summary>
	/// A shake during a shake keeps the first resting place, so the camera never drifts.
	/// </summary>
	private void Begin(Vector3 i_Amount, Vector3 i_Rotation)
	{
		if (m_Timer <= 0)
		{
			m_StartPos = transform.localPosition;
			m_StartAngles = transform.localEulerAngles;
		}
		m_Amount = i_Amount;
		m_Rotation = i_Rotation;
		m_Timer = m_Duration;
	}

	void LateUpdate()
	{
		if (m_Timer <= 0) return;
		m_Timer -= Time.deltaTime;
		if (m_Timer <= 0)
		{
			transform.localPosition = m_StartPos;
			transform.localEulerAngles = m_StartAngles;
			return;
		}
		float _power = m_Side * m_Timer / m_Duration;
		m_Side = -m_Side;
		transform.localPosition = m_StartPos + m_Amount * _power;
		transform.localEulerAngles = m_StartAngles + m_Rotation * _power;
	}
}
