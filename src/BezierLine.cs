/*
 * Flies a currency icon along a cubic Bezier curve from a given start to a fixed end transform,
 * and credits the amount when it arrives. SetCurrency stores the amount and start, and picks a
 * duration. Activating the object runs OnEnable, which sets the two control points and builds the
 * curve. Update then moves m_MoveObject along the curve and, at the end, deactivates and pays out
 * by m_Category.
 */
using UnityEngine;  

public class BezierLine : MonoBehaviour {  
    public float MaxTime;
    private float NowTime;

    public Vector3 m_StartPoint;
    public Transform m_EndPoint;
    public Transform p1;
    public Transform p2;
    public float m_p1t1;
    public float m_p1t2;
    public float m_p2t1;
    public float m_p2t2;
    private SimpleMath.BezierCurve m_Curve;

    public Transform m_MoveObject;
    public int m_Category;

    private float CurveLength;
    private double m_currency;

    public void SetCurrency (double i_currency, Vector3 i_startpos)
    {
        m_currency = i_currency;
        m_StartPoint = i_startpos;
        // The int Random.Range gives 5 to 14, so the flight takes 0.5 to 1.4 seconds.
        MaxTime = Random.Range(5, 15) * 0.1f;
        NowTime = 0;
        // The start point is set before activation, so OnEnable builds the curve from it. If the
        // object is already active, OnEnable does not run and the old curve is kept.
        gameObject.SetActive(true);
    }

    void OnEnable()
    {
        // Each control point is worked out from the start, the end and its own pair of parameters,
        // so the curve's shape depends on the inspector values.
        p1.position = SimpleMath.BezierCurve.GetOffsetPoint(m_StartPoint, m_EndPoint.position, m_p1t1, m_p1t2);
        p2.position = SimpleMath.BezierCurve.GetOffsetPoint(m_StartPoint, m_EndPoint.position, m_p2t1, m_p2t2);

        m_Curve = new SimpleMath.BezierCurve(m_StartPoint, p1.position, p2.position, m_EndPoint.position);
    }

    void Update ()  
    {
        NowTime += Time.deltaTime;

        // Once past the duration, category 0 pays coins, 1 pays gems, and any other value pays
        // TransCrystal. The float text style follows the category, and hero skill 5 in state 2 or
        // 4 changes the coin style.
        if (NowTime > MaxTime) {
            gameObject.SetActive(false);
            NowTime = 0;
            if (m_Category == 0) {
                DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("OnCoin");
                PXSave.earnCurrency(InGameCurrency.coin, m_currency);

                FloatTextPanel.FloatShow(ACValue.instance.SetString(m_currency), 20, ((HeroSkillForm.GetSkillState(5) == 2 || HeroSkillForm.GetSkillState(5) == 4) ? 8 : 1), new Vector3(m_MoveObject.localPosition.x + 100, m_MoveObject.localPosition.y + 200, 0), 3.5f, 2f);
            }else if ( m_Category == 1){
                DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Gem");
                PXSave.earnCurrency(InGameCurrency.gem, m_currency);
                FloatTextPanel.FloatShow(ACValue.instance.SetString(m_currency), 20, 2, new Vector3(m_MoveObject.localPosition.x + 100, m_MoveObject.localPosition.y + 200, 0), 3.5f, 2f);
            }else{
                PXSave.earnCurrency(InGameCurrency.TransCrystal, m_currency);
                FloatTextPanel.FloatShow(ACValue.instance.SetString(m_currency), 20, 3, new Vector3(m_MoveObject.localPosition.x + 100, m_MoveObject.localPosition.y + 200, 0), 3.5f, 2f);
            }
            // Refreshes the UI once after every payout.
            PxTapGameControl.instance.UpdateUI(null, null);
        }

        // After a payout, NowTime is 0, so this same frame puts m_MoveObject back at the start of
        // the curve.
        float _time = NowTime / MaxTime;


        m_MoveObject.position = m_Curve.GetPointAtTime( _time );
    }  
}
