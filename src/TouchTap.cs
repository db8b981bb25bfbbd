/*
 * Plays a tap effect, tinted with the current monster's hair color, at a given position, then
 * disables itself after lifeTime seconds.
 */
using UnityEngine;

public class TouchTap : MonoBehaviour 
{
    public ParticleSystem[] Effect;

    public float lifeTime;

    private float life;

    public void SetOpen(Vector3 position)
    {
		// Deactivating first means a reused effect is re-enabled below and runs OnEnable again.
		if(this.gameObject.activeInHierarchy)
		{
			this.gameObject.SetActive(false);
		}

        foreach(ParticleSystem fx in Effect)
        {
            fx.startColor = PxTapGameControl.instance.m_NowBakemono.m_HairColor;
        }

        life = lifeTime;

        transform.position = position;

        this.gameObject.SetActive(true);
    }

    public void OnEnable()
    {
        life = lifeTime;
    }
    void Update()
    {
        life -= Time.deltaTime;

        if (life <= 0)
        {
            this.gameObject.SetActive(false);
        }
    }
}
