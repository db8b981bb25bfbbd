/*
 * Fades several Spine wool pieces in and out from one shared timer. WoolControl registers itself
 * as Instance in Awake; Set scales and activates each piece on its first call and sets a target,
 * and Update moves the timer toward it at m_Speed per second, passing it to every TweenFadeIn.
 * Each piece then lerps its position and sets its skeleton alpha through its curves.
 */
using UnityEngine;
using Spine.Unity;
public class TweenFadeIn : MBehaviour
{
	public AnimationCurve PositionCurve;
	public AnimationCurve AlphaCurve;

	public Vector3 StartPosition;
	public Vector3 EndPosition;

	public SkeletonAnimator animator;

	private Color SheepColor;

	public void Open(){
		Vector3 savedScale = transform.localScale;
		// Scales by how far the aspect ratio is from 0.5625: 1080×1920 gives 1, 1080×2400 gives
		// 0.5625/0.45 = 1.25, 1920×1080 gives about 1.78/0.5625 ≈ 3.16. The factor multiplies the
		// current scale, so WoolControl calls Open only once.
		float scaleFactor = (float)Screen.width/(float)Screen.height;
		if(scaleFactor >=0.5625f)
			scaleFactor /= 0.5625f;
		else
			scaleFactor = 0.5625f/scaleFactor;
		transform.localScale = new Vector3 (savedScale.x*scaleFactor,savedScale.y*scaleFactor,savedScale.z*scaleFactor);
		this.gameObject.SetActive(true);
	}

	public void Set(float timer){
		transform.localPosition = Vector3.Lerp(StartPosition,EndPosition,PositionCurve.Evaluate (timer));
		// The hair colour is read only while the timer is at or below 0.1, so it stays fixed for
		// the rest of a tween.
		if(timer<=0.1f)
			SheepColor = PxTapGameControl.instance.m_NowBakemono.m_HairColor;
		animator.skeleton.SetColor(new Color(SheepColor.r,SheepColor.g,SheepColor.b,AlphaCurve.Evaluate (timer)));
	}
}
public class WoolControl : MBehaviour {

	public static WoolControl Instance;
	public TweenFadeIn[] m_Wools = new TweenFadeIn[5];
	public float m_Speed = 1;
	private float m_Timer;
	private float m_Target;
	private bool m_Tweening = false;
	private bool m_WoolInit = false;

	void Awake(){
		Instance = this;
	}


	void Update () {
		if(m_Tweening == false)
		return;

		// Steps toward the target from either side, clamping on arrival and stopping the tween.
		if(m_Timer>m_Target){
			m_Timer-=Time.deltaTime*m_Speed;
			if(m_Timer<=m_Target){
				m_Timer = m_Target;
				m_Tweening = false;
			}
		}
		else if (m_Timer<m_Target){
			m_Timer+=Time.deltaTime*m_Speed;
			if(m_Timer>=m_Target){
				m_Timer = m_Target;
				m_Tweening = false;
			}
		}
		for(int i=0;i<m_Wools.Length;i++){
			m_Wools[i].Set(m_Timer);
		}
	
	}

	public static void Set (  float time) {
		if(!Instance.m_WoolInit)
		{
			for(int i=0;i<Instance.m_Wools.Length;i++){
				Instance.m_Wools[i].Open();
			}
			Instance.m_WoolInit = true;
		}
		// A time of 1 or more sets the target to 0, sending the wool back to its start.
		if(time >= 1)
			Instance.m_Target = 0;
		else
		Instance.m_Target = time;	

		Instance.m_Tweening = true;
	}
	public static float GetTarget{
		get{
			return Instance.m_Target;
		}
	}
	public static Vector3 Position{
		get{
			return Instance.transform.position;
		}
	}
}
