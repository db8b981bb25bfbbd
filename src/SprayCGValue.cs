using UnityEngine;

/// <summary>
/// Keeps pools of flying coin, gem and AF objects and hands amounts to them round-robin.
/// </summary>
public class SprayCGValue : MonoBehaviour {


	public static SprayCGValue instance;

	public BezierLine m_CoinObj;
	public BezierLine m_GemObj;
	public BezierLine m_AFObj;

    public int m_CoinQuantity = 40;
    public int m_GemQuantity = 20;
    public int m_AFQuantity = 20;
			
	private BezierLine[] m_CoinObjCount;

	private BezierLine[] m_GemObjCount;

	private BezierLine[] m_AFObjCount;

	private int m_count;

	void Awake(){

		instance = this;

		// Slot 0 reuses the scene object; the rest are clones under this transform, each with a
		// random curve.
		m_CoinObjCount = new BezierLine[m_CoinQuantity];
        m_GemObjCount = new BezierLine[m_GemQuantity];
        m_AFObjCount = new BezierLine[m_AFQuantity];

		for(int i=0;i<m_CoinObjCount.Length;i++){
			if(i<=0){
				m_CoinObjCount[0] = m_CoinObj;
			}else{
				m_CoinObjCount[i] = Instantiate(m_CoinObj,gameObject.transform);
				m_CoinObjCount[i].transform.localScale = Vector3.one;
				m_CoinObjCount[i].transform.localPosition = Vector3.one;
				SetCurrencyObj(m_CoinObjCount[i]);
			}
		}

		for(int i=0;i<m_GemObjCount.Length;i++){
			if(i==0){
				m_GemObjCount[0] = m_GemObj;
			}else{
				m_GemObjCount[i] = Instantiate(m_GemObj,gameObject.transform);
				m_GemObjCount[i].transform.localScale = Vector3.one;
				m_GemObjCount[i].transform.localPosition = Vector3.one;
				SetCurrencyObj(m_GemObjCount[i]);
			}
		}

		for(int i=0;i<m_AFObjCount.Length;i++){
			if(i==0){
				m_AFObjCount[0] = m_AFObj;
			}else{
				m_AFObjCount[i] = Instantiate(m_AFObj,gameObject.transform);
				m_AFObjCount[i].transform.localScale = Vector3.one;
				m_AFObjCount[i].transform.localPosition = Vector3.one;
				SetCurrencyObj(m_AFObjCount[i]);
			}
		}

		m_count = UnityEngine.Random.Range(0,m_CoinObjCount.Length);
	}

	/// <summary>
	/// Splits i_money over i_quantity flyers; the last one gets the remainder. Example: 100 over 3
	/// gives 33, 33 and 34.
	/// </summary>
	public void SetCoin(int i_quantity,double i_money, Vector3 i_startpos){

		// m_count is shared by all three pools and wraps by the length of whichever pool is in
		// use.
		m_count++;
		if(m_count>m_CoinObjCount.Length-1){
			m_count = 0;
		}

		double d_money = i_money;
		double _money = System.Math.Floor(i_money/i_quantity);

		for(int i=0;i<i_quantity;i++){

			d_money -= _money;

			if(i==i_quantity-1){
				m_CoinObjCount[m_count].SetCurrency(System.Math.Floor(d_money+_money), i_startpos);
			}else{
				m_CoinObjCount[m_count].SetCurrency(_money, i_startpos);
			}
			m_count++;
			if(m_count>m_CoinObjCount.Length-1){
				m_count = 0;
			}
		}
	}

	public void SetGem(int i_quantity,double i_gem, Vector3 i_startpos)
    {
        m_count++;

        PxTapGameControl.instance.m_Clontrol.m_GemLabel.GetComponent<UIMove>().Show();

        if (m_count > m_GemObjCount.Length - 1)
        {
            m_count = 0;
        }
		

        double d_gem = i_gem;
        // Unlike coins and AF, every gem flyer carries the full i_gem amount.
        for (int i = 0; i < i_quantity; i++)
        {
            m_GemObjCount[m_count].SetCurrency(d_gem, i_startpos);
            m_count++;
            if (m_count > m_GemObjCount.Length - 1)
            {
                m_count = 0;
            }
        }
    }

	public void SetTC(int i_quantity, double i_af, Vector3 i_startpos)
    {
        m_count++;

        PxTapGameControl.instance.m_Clontrol.m_AFLabel.GetComponent<UIMove>().Show();

        if (m_count > m_AFObjCount.Length - 1)
        {
            m_count = 0;
        }
		

        double d_af = i_af;
		double _af = System.Math.Floor(i_af/i_quantity);
        for (int i = 0; i < i_quantity; i++)
        {

            d_af -= _af;
			
			if(i==i_quantity-1){
				m_AFObjCount[m_count].SetCurrency(System.Math.Floor(d_af+_af), i_startpos);
			}else{
				m_AFObjCount[m_count].SetCurrency(_af, i_startpos);
			}
			m_count++;
			if(m_count>m_AFObjCount.Length-1){
				m_count = 0;
			}
        }
    }

	/// <summary>
	/// Gives one of ten preset control-point sets so the flyers take different curves.
	/// </summary>
	public void SetCurrencyObj(BezierLine m_Obj){

		int Ran = UnityEngine.Random.Range(0,10);
		
		switch(Ran){

		case 0:
			m_Obj.m_p1t1 = 0f;
			m_Obj.m_p1t2 = 1f;
			m_Obj.m_p2t1 = 1f;
			m_Obj.m_p2t2 = 0f;
			break;
		case 1:
			m_Obj.m_p1t1 = 0f;
			m_Obj.m_p1t2 = -0.5f;
			m_Obj.m_p2t1 = 0.5f;
			m_Obj.m_p2t2 = 0f;
			break;
		case 2:
			m_Obj.m_p1t1 = 0.6f;
			m_Obj.m_p1t2 = 1f;
			m_Obj.m_p2t1 = 0.6f;
			m_Obj.m_p2t2 = 1f;
			break;
		case 3:
			m_Obj.m_p1t1 = 0f;
			m_Obj.m_p1t2 = -0.5f;
			m_Obj.m_p2t1 = 1f;
			m_Obj.m_p2t2 = -0.5f;
			break;
		case 4:
			m_Obj.m_p1t1 = 0f;
			m_Obj.m_p1t2 = 1f;
			m_Obj.m_p2t1 = 0.5f;
			m_Obj.m_p2t2 = 0f;
			break;
		case 5:
			m_Obj.m_p1t1 = -0.5f;
			m_Obj.m_p1t2 = 0f;
			m_Obj.m_p2t1 = 0.5f;
			m_Obj.m_p2t2 = -0.5f;
			break;
		case 6:
			m_Obj.m_p1t1 = 0.3f;
			m_Obj.m_p1t2 = 0.5f;
			m_Obj.m_p2t1 = 0.5f;
			m_Obj.m_p2t2 = 0.3f;
			break;
		case 7:
			m_Obj.m_p1t1 = 0f;
			m_Obj.m_p1t2 = 0f;
			m_Obj.m_p2t1 = -0.4f;
			m_Obj.m_p2t2 = -0.5f;
			break;
		case 8:
			m_Obj.m_p1t1 = -0.2f;
			m_Obj.m_p1t2 = 0f;
			m_Obj.m_p2t1 = 0f;
			m_Obj.m_p2t2 = -1f;
			break;
		default:
			m_Obj.m_p1t1 = 0f;
			m_Obj.m_p1t2 = 0.6f;
			m_Obj.m_p2t1 = 0.6f;
			m_Obj.m_p2t2 = 0f;
			break;
		}
	}
}
