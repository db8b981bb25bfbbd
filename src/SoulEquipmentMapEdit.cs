/*
 * Drives a wandering creature sprite. OpenSheep sets the sorting layer, shows the object, picks a
 * rest pose and starts AiLoop. Every 5 to 11 seconds AiLoop either picks a new rest pose through
 * Kanryou or sets m_Destination to a nearby point and switches to Run or Walk. Update then moves
 * the object there and returns it to Idel on arrival. SetAnim and SetPhiz cache the current state
 * and expression, so repeated requests for the same value do nothing.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class SoulEquipmentMapEdit : MonoBehaviour 
{
	public enum SheepState
	{
		Run,
		Walk,
		Feed,
		Idel,
		Idel2,
		Sleep,
		Shock
	}

	public enum SheepPhiz
	{
		Close,
		Sleep,
		Heart,
		Sad,
		Phiz01,
		Phiz02,
		Phiz03,
		Phiz04,
		Phiz05,
		Phiz06,
		Phiz07,
		Phiz08,
		Phiz09,
		Phiz10,
		Phiz11,
		Phiz12
	}

    [HideInInspector]
    private SheepState m_State = SheepState.Idel;

	public Animator m_SA;

	public GameObject m_SheepObj;

	public SpriteRenderer m_PhizObj;

	private SpriteRenderer[] m_Renderers;

    public float m_Speed;

	/// <summary>
	/// Target point for Run and Walk; only read by Update while m_State is one of those two.
	/// </summary>
	private Vector3 m_Destination = new Vector3();

    public string m_layerName;

	/// <summary>
	/// Defaults to Close, the first enum value, so a first SetPhiz(Close) returns early without
	/// hiding m_PhizObj.
	/// </summary>
	private SheepPhiz m_Phiz;

	private bool m_isLoop = false;

    void Update()
    {
        if(m_State == SheepState.Run || m_State == SheepState.Walk)
        {
            // Faces the direction of travel: a negative x scale mirrors the sprite when the target
            // lies to the right.
            if(this.transform.position.x < m_Destination.x)
            {
                this.transform.localScale = new Vector3(-0.7f, 0.7f, 0.7f);
            }
            else
            {
                this.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
            }

            // Steps toward the target by at most m_Speed per second, never overshooting; e.g.
            // m_Speed 2 at 0.02 s per frame moves at most 0.04 units.
            this.transform.position += Vector3.ClampMagnitude((m_Destination -this.transform.position),m_Speed*Time.deltaTime);
            this.transform.position = new Vector3(this.transform.position.x,this.transform.position.y,1);

            // Counts as arrived within about 0.32 units, since 0.1 is compared against the squared
            // distance.
            if((m_Destination -this.transform.position).sqrMagnitude < 0.1f)
            {
                SetAnim(SheepState.Idel);
                SetPhiz(SheepPhiz.Close);
            }
        }
    }

    IEnumerator AiLoop ()
    {
        while (true)
        {
			m_isLoop = true;
            yield return new WaitForSeconds(UnityEngine.Random.Range(5.0f, 11.0f));

            // Six of the twenty possible values (0 to 5) choose a rest pose, so about 30 percent
            // of cycles stay in place.
            if (UnityEngine.Random.Range(0, 20) < 6)
            {
                Kanryou();
            }
            else
            {
                // The candidate target lies within 2 units of the current position. It is used
                // only if it passes MovePath.IsSPPosInPolygon and fails
                // MovePath.IsSolPosInPolygon; otherwise the creature idles.
                Vector2 ranPos = UnityEngine.Random.insideUnitCircle*2;
			    Vector3 wander = new Vector3(ranPos.x,ranPos.y, 0) + this.transform.position;
                if(MovePath.IsSPPosInPolygon(wander) && !MovePath.IsSolPosInPolygon(wander))
                {
                    m_Destination = wander;
                    SetPhiz(SheepPhiz.Close);

                    // Run or Walk with equal odds; Update moves both at the same m_Speed.
                    if(UnityEngine.Random.Range(0,2) == 0)
                    {
                        SetAnim(SheepState.Run);
                    }
                    else
                    {
                        SetAnim(SheepState.Walk);
                    }
                }
                else
                {
                    SetAnim(SheepState.Idel);
                    SetPhiz(SheepPhiz.Close);
                }    
            }
			m_isLoop = false;
        }
    }

    public void OpenSheep()
    {
        m_Renderers = m_SheepObj.GetComponentsInChildren<SpriteRenderer>();
        foreach(SpriteRenderer childRenderer in m_Renderers)
        {
            childRenderer.sortingLayerName = m_layerName;
        }
		// Activation must come before StartCoroutine, which Unity refuses on an inactive
		// GameObject; each call starts one more AiLoop.
		this.gameObject.SetActive(true);
        Kanryou();
        StartCoroutine(AiLoop ());
    }

    public void Kanryou()
    {
        // One value in four means Sleep with the Sleep expression. The rest split evenly between
        // Idel2, Feed and Idel, each then paired with one of Phiz01 to Phiz07.
        int ran = UnityEngine.Random.Range(0,4);
        if(ran == 0)
        {
            SetAnim(SheepState.Sleep);
            SetPhiz(SheepPhiz.Sleep);
        }
        else
        {
            if(ran == 1)
            {
                SetAnim(SheepState.Idel2);
            }
            else if(ran == 2)
            {
                SetAnim(SheepState.Feed);
            }
            else
            {
                SetAnim(SheepState.Idel);
            }

            // Range(0,7) returns 0 to 6, so only Phiz01 to Phiz07 are picked here; Phiz08 to
            // Phiz12, Heart and Sad are never chosen by this method.
            ran = UnityEngine.Random.Range(0,7);
            if(ran == 0)
            {
                SetPhiz(SheepPhiz.Phiz01);
            }
            else if(ran == 1)
            {
                SetPhiz(SheepPhiz.Phiz02);
            }
            else if(ran == 2)
            {
                SetPhiz(SheepPhiz.Phiz03);
            }
            else if(ran == 3)
            {
                SetPhiz(SheepPhiz.Phiz04);
            }
            else if(ran == 4)
            {
                SetPhiz(SheepPhiz.Phiz05);
            }
            else if(ran == 5)
            {
                SetPhiz(SheepPhiz.Phiz06);
            }
            else if(ran == 6)
            {
                SetPhiz(SheepPhiz.Phiz07);
            }
        }
    }

    public void SetAnim(SheepState i_State)
	{
		// Returns without touching the Animator when the state is unchanged; m_State is updated
		// only after the bools are written.
		if(m_State == i_State)
		{
			return;
		}

		// Every case writes all six bools so at most one is true; Idel and any unlisted value
		// leave all of them false.
		switch(i_State)
		{
		case SheepState.Run:
			m_SA.SetBool("run",true);
			m_SA.SetBool("walk",false);
			m_SA.SetBool("feed",false);
			m_SA.SetBool("static2",false);
			m_SA.SetBool("couch",false);
			m_SA.SetBool("shock",false);
			break;
		case SheepState.Walk:
			m_SA.SetBool("run",false);
			m_SA.SetBool("walk",true);
			m_SA.SetBool("feed",false);
			m_SA.SetBool("static2",false);
			m_SA.SetBool("couch",false);
			m_SA.SetBool("shock",false);
			break;
		case SheepState.Feed:
			m_SA.SetBool("run",false);
			m_SA.SetBool("walk",false);
			m_SA.SetBool("feed",true);
			m_SA.SetBool("static2",false);
			m_SA.SetBool("couch",false);
			m_SA.SetBool("shock",false);
			break;
		case SheepState.Idel:
			m_SA.SetBool("run",false);
			m_SA.SetBool("walk",false);
			m_SA.SetBool("feed",false);
			m_SA.SetBool("static2",false);
			m_SA.SetBool("couch",false);
			m_SA.SetBool("shock",false);
			break;
		case SheepState.Idel2:
			m_SA.SetBool("run",false);
			m_SA.SetBool("walk",false);
			m_SA.SetBool("feed",false);
			m_SA.SetBool("static2",true);
			m_SA.SetBool("couch",false);
			m_SA.SetBool("shock",false);
			break;
		case SheepState.Sleep:
			m_SA.SetBool("run",false);
			m_SA.SetBool("walk",false);
			m_SA.SetBool("feed",false);
			m_SA.SetBool("static2",false);
			m_SA.SetBool("couch",true);
			m_SA.SetBool("shock",false);
			break;
		case SheepState.Shock:
			m_SA.SetBool("run",false);
			m_SA.SetBool("walk",false);
			m_SA.SetBool("feed",false);
			m_SA.SetBool("static2",false);
			m_SA.SetBool("couch",false);
			m_SA.SetBool("shock",true);
			break;
		default:
			m_SA.SetBool("run",false);
			m_SA.SetBool("walk",false);
			m_SA.SetBool("feed",false);
			m_SA.SetBool("static2",false);
			m_SA.SetBool("couch",false);
			m_SA.SetBool("shock",false);
			break;
		}

		m_State = i_State;
	}

	public void SetPhiz(SheepPhiz i_Phiz)
	{
		if(m_Phiz == i_Phiz)
		{
			return;
		}

		// Close hides the bubble. Every other listed value loads its sprite from Resources on each
		// change, and the check after the switch then shows the object.
		switch(i_Phiz)
		{
		case SheepPhiz.Close:
			m_PhizObj.gameObject.SetActive(false);
			break;
		case SheepPhiz.Sleep:
			m_PhizObj.sprite = Resources.Load<Sprite>("SVN_Art_PNG/Phiz/izx04");
			break;
		case SheepPhiz.Heart:
			m_PhizObj.sprite = Resources.Load<Sprite>("SVN_Art_PNG/Phiz/izx_heart");
			break;
		case SheepPhiz.Sad:
			m_PhizObj.sprite = Resources.Load<Sprite>("SVN_Art_PNG/Phiz/izx_sad");
			break;
		case SheepPhiz.Phiz01:
			m_PhizObj.sprite = Resources.Load<Sprite>("SVN_Art_PNG/Phiz/izx05");
			break;
		case SheepPhiz.Phiz02:
			m_PhizObj.sprite = Resources.Load<Sprite>("SVN_Art_PNG/Phiz/izx06");
			break;
		case SheepPhiz.Phiz03:
			m_PhizObj.sprite = Resources.Load<Sprite>("SVN_Art_PNG/Phiz/izx07");
			break;
		case SheepPhiz.Phiz04:
			m_PhizObj.sprite = Resources.Load<Sprite>("SVN_Art_PNG/Phiz/izx08");
			break;
		case SheepPhiz.Phiz05:
			m_PhizObj.sprite = Resources.Load<Sprite>("SVN_Art_PNG/Phiz/izx10");
			break;
		case SheepPhiz.Phiz06:
			m_PhizObj.sprite = Resources.Load<Sprite>("SVN_Art_PNG/Phiz/izx11");
			break;
		case SheepPhiz.Phiz07:
			m_PhizObj.sprite = Resources.Load<Sprite>("SVN_Art_PNG/Phiz/izx12");
			break;
		case SheepPhiz.Phiz08:
			m_PhizObj.sprite = Resources.Load<Sprite>("SVN_Art_PNG/Phiz/izx13");
			break;
		case SheepPhiz.Phiz09:
			m_PhizObj.sprite = Resources.Load<Sprite>("SVN_Art_PNG/Phiz/izx14");
			break;
		case SheepPhiz.Phiz10:
			m_PhizObj.sprite = Resources.Load<Sprite>("SVN_Art_PNG/Phiz/izx15");
			break;
		case SheepPhiz.Phiz11:
			m_PhizObj.sprite = Resources.Load<Sprite>("SVN_Art_PNG/Phiz/izx16");
			break;
		case SheepPhiz.Phiz12:
			m_PhizObj.sprite = Resources.Load<Sprite>("SVN_Art_PNG/Phiz/izx17");
			break;
		default:
			m_PhizObj.gameObject.SetActive(false);
			break;
		}

		if(i_Phiz != SheepPhiz.Close)
		{
			m_PhizObj.gameObject.SetActive(true);
		}

		m_Phiz = i_Phiz;
	}
}
