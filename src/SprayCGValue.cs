/*
 * Pools animated currency pickups for coins, gems and another currency, then hands values out to
 * them round-robin. Awake fills each pool with the scene template at index 0 and clones for the
 * rest, and SetCurrencyObj gives each clone a random curve shape. SetCoin, SetGem and SetTC share
 * one cursor, m_count, advancing it once before and once per object sent.
 */
using UnityEngine;

public class SprayCGValue : MonoBehaviour {


	/// <summary>
	/// Set in Awake, so other code can reach the latest instance.
	/// </summary>
	public static SprayCGValue instance;

	public BezierLine m_CoinObj;
	public BezierLine m_GemObj;
	public BezierLine m_AFObj;

    public int m_CoinQuantity = 40;
    public int m_GemQuantity = 20;
    public int m_AFQuantity = 20;
			
	private BezierLine[] m_CoinObjs;

	private BezierLine[] m_GemObjs;

	private BezierLine[] m_AFObjs;

	/// <summary>
	/// Shared by all three pools and wrapped against whichever pool is in use; e.g. 30 left by
	/// SetCoin becomes 31, then 0, on entering SetGem.
	/// </summary>
	private int m_count;

	void Awake(){

		instance = this;

		// Pool sizes come from the quantity fields at Awake; later changes to those fields do not
		// resize these arrays.
		m_CoinObjs = new BezierLine[m_CoinQuantity];
        m_GemObjs = new BezierLine[m_GemQuantity];
        m_AFObjs = new BezierLine[m_AFQuantity];

		for(int i=0;i<m_CoinObjs.Length;i++){
			if(i<=0){
				// Index 0 reuses the template itself and keeps its own curve; only clones get a
				// random one.
				m_CoinObjs[0] = m_CoinObj;
			}else{
				m_CoinObjs[i] = Instantiate(m_CoinObj,gameObject.transform);
				m_CoinObjs[i].transform.localScale = Vector3.one;
				m_CoinObjs[i].transform.localPosition = Vector3.one;
				SetCurrencyObj(m_CoinObjs[i]);
			}
		}

		for(int i=0;i<m_GemObjs.Length;i++){
			if(i==0){
				m_GemObjs[0] = m_GemObj;
			}else{
				m_GemObjs[i] = Instantiate(m_GemObj,gameObject.transform);
				m_GemObjs[i].transform.localScale = Vector3.one;
				m_GemObjs[i].transform.localPosition = Vector3.one;
				SetCurrencyObj(m_GemObjs[i]);
			}
		}

		for(int i=0;i<m_AFObjs.Length;i++){
			if(i==0){
				m_AFObjs[0] = m_AFObj;
			}else{
				m_AFObjs[i] = Instantiate(m_AFObj,gameObject.transform);
				m_AFObjs[i].transform.localScale = Vector3.one;
				m_AFObjs[i].transform.localPosition = Vector3.one;
				SetCurrencyObj(m_AFObjs[i]);
			}
		}

		// Starts the shared cursor at a random coin slot.
		m_count = UnityEngine.Random.Range(0,m_CoinObjs.Length);
	}

	public void SetCoin(int i_quantity,double i_money, Vector3 i_startpos){

		m_count++;
		if(m_count>m_CoinObjs.Length-1){
			m_count = 0;
		}

		double d_money = i_money;
		// Splits the total into equal floored shares and gives the last object the remainder: 10
		// over 3 gives 3, 3 and floor(1+3)=4.
		double _money = System.Math.Floor(i_money/i_quantity);

		for(int i=0;i<i_quantity;i++){

			d_money -= _money;

			// d_money has already had this share taken off, so d_money+_money is exactly what is
			// left for the last object.
			if(i==i_quantity-1){
				m_CoinObjs[m_count].SetCurrency(System.Math.Floor(d_money+_money), i_startpos);
			}else{
				m_CoinObjs[m_count].SetCurrency(_money, i_startpos);
			}
			m_count++;
			if(m_count>m_CoinObjs.Length-1){
				m_count = 0;
			}
		}
	}

	public void SetGem(int i_quantity,double i_gem, Vector3 i_startpos)
    {
        m_count++;

        PxTapGameControl.instance.m_Clontrol.m_GemLabel.GetComponent<UIMove>().Show();

        if (m_count > m_GemObjs.Length - 1)
        {
            m_count = 0;
        }
		

        double d_gem = i_gem;
        // Unlike coins, each gem object is given the whole i_gem value, not a share.
        for (int i = 0; i < i_quantity; i++)
        {
            m_GemObjs[m_count].SetCurrency(d_gem, i_startpos);
            m_count++;
            if (m_count > m_GemObjs.Length - 1)
            {
                m_count = 0;
            }
        }
    }

	public void SetTC(int i_quantity, double i_af, Vector3 i_startpos)
    {
        m_count++;

        PxTapGameControl.instance.m_Clontrol.m_AFLabel.GetComponent<UIMove>().Show();

        if (m_count > m_AFObjs.Length - 1)
        {
            m_count = 0;
        }
		

        double d_af = i_af;
		double _af = System.Math.Floor(i_af/i_quantity);
        for (int i = 0; i < i_quantity; i++)
        {

            d_af -= _af;
			
			if(i==i_quantity-1){
				m_AFObjs[m_count].SetCurrency(System.Math.Floor(d_af+_af), i_startpos);
			}else{
				m_AFObjs[m_count].SetCurrency(_af, i_startpos);
			}
			m_count++;
			if(m_count>m_AFObjs.Length-1){
				m_count = 0;
			}
        }
    }

	public void SetCurrencyObj(BezierLine i_Obj){

		int _curve = UnityEngine.Random.Range(0,10);
		
		// Ten outcomes: cases 0 to 8, plus the default for 9, each setting the four curve
		// parameters on the BezierLine.
		switch(_curve){

		case 0:
			i_Obj.m_p1t1 = 0f;
			i_Obj.m_p1t2 = 1f;
			i_Obj.m_p2t1 = 1f;
			i_Obj.m_p2t2 = 0f;
			break;
		case 1:
			i_Obj.m_p1t1 = 0f;
			i_Obj.m_p1t2 = -0.5f;
			i_Obj.m_p2t1 = 0.5f;
			i_Obj.m_p2t2 = 0f;
			break;
		case 2:
			i_Obj.m_p1t1 = 0.6f;
			i_Obj.m_p1t2 = 1f;
			i_Obj.m_p2t1 = 0.6f;
			i_Obj.m_p2t2 = 1f;
			break;
		case 3:
			i_Obj.m_p1t1 = 0f;
			i_Obj.m_p1t2 = -0.5f;
			i_Obj.m_p2t1 = 1f;
			i_Obj.m_p2t2 = -0.5f;
			break;
		case 4:
			i_Obj.m_p1t1 = 0f;
			i_Obj.m_p1t2 = 1f;
			i_Obj.m_p2t1 = 0.5f;
			i_Obj.m_p2t2 = 0f;
			break;
		case 5:
			i_Obj.m_p1t1 = -0.5f;
			i_Obj.m_p1t2 = 0f;
			i_Obj.m_p2t1 = 0.5f;
			i_Obj.m_p2t2 = -0.5f;
			break;
		case 6:
			i_Obj.m_p1t1 = 0.3f;
			i_Obj.m_p1t2 = 0.5f;
			i_Obj.m_p2t1 = 0.5f;
			i_Obj.m_p2t2 = 0.3f;
			break;
		case 7:
			i_Obj.m_p1t1 = 0f;
			i_Obj.m_p1t2 = 0f;
			i_Obj.m_p2t1 = -0.4f;
			i_Obj.m_p2t2 = -0.5f;
			break;
		case 8:
			i_Obj.m_p1t1 = -0.2f;
			i_Obj.m_p1t2 = 0f;
			i_Obj.m_p2t1 = 0f;
			i_Obj.m_p2t2 = -1f;
			break;
		default:
			i_Obj.m_p1t1 = 0f;
			i_Obj.m_p1t2 = 0.6f;
			i_Obj.m_p2t1 = 0.6f;
			i_Obj.m_p2t2 = 0f;
			break;
		}
	}
}
