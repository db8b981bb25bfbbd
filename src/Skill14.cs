/*
 * Replays m_Obj at its own position when enabled and hides it when disabled.
 */
using UnityEngine;

public class Skill14 : MonoBehaviour {
    public GFX m_Obj;
	// Use this for initialization
	void OnEnable () {
        if (m_Obj != null)
        {
            m_Obj.Setup(m_Obj.transform.position);
        }
	}
    void OnDisable() {
        m_Obj.SetActive(false);
    }
}
