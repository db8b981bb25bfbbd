/*
 * Spins the assigned object about Z at -360 degrees per second.
 */
using UnityEngine;

public class Rotate : MonoBehaviour
{
    public GameObject rote;
    void Update()
    {
        rote.transform.Rotate(0.0f, 0.0f, -360 * Time.deltaTime);
    }
}
