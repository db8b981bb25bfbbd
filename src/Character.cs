/*
 * Init records the object's world position. OpenCharacter shows the object and writes that vector
 * to its local position, CloseCharacter hides it, and Attack only plays a sound.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class Character : MonoBehaviour
{
    public Vector3 m_FixedPos;
    GFX m_AtkEffect;

    public void Init()
    {
        m_FixedPos = gameObject.transform.position;
    }

    public void OpenCharacter()
    {
        gameObject.SetActive(true);
        gameObject.transform.localPosition = m_FixedPos;
    }

    public void CloseCharacter()
    {
        gameObject.SetActive(false);
    }

    public void Attack()
    {
        MasterAudio.PlaySoundAndForget("Attack");
    }
}
