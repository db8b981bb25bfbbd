/*
 * A Unity panel that lists pets with their strengthen counts, shows a group progress line, and
 * shows details for one selected pet. Each time it is enabled it fills every slot from PetForm and
 * shows pet 0; clicking a pet sprite shows that pet instead.
 */
using UnityEngine;
public class PetWeapon : MonoBehaviour 
{

	public UISprite[] m_PetSprite;
	public UILabel[] m_Quantity;
	public UISprite m_PetHead;
	public UILabel m_PetName;
	public UILabel m_Wcount;
	public UILabel m_Txt;
	public UILabel m_AllTxt;
	private int m_UpLevel;
	private int m_ProgressRate;
	void Start () 
	{
		for(int i=0;i<m_PetSprite.Length;i++)
		{
			UIEventListener.Get(m_PetSprite[i].gameObject).onClick = OnInfoClick;
		}
	}
	void OnEnable()
	{
		m_ProgressRate=0;
		// The target level is the lowest count across the quantity slots plus one. For example,
		// counts 2,3,2 give target 3 and progress 1, counting pets already at 3 or higher.
		m_UpLevel = PetForm.GetStrengthenCount(0);
		for(int i=0;i<m_PetSprite.Length;i++)
		{
			m_PetSprite[i].spriteName = PetForm.GetName(i);
		}
		for(int i=0;i<m_Quantity.Length;i++)
		{
			m_Quantity[i].text = PetForm.GetStrengthenCount(i).ToString();
		}
		for(int i=0;i<m_Quantity.Length;i++)
		{
			if(PetForm.GetStrengthenCount(i) < m_UpLevel)
			{
				m_UpLevel = PetForm.GetStrengthenCount(i);
			}
		}
		
		m_UpLevel ++;
		for(int i=0;i<m_Quantity.Length;i++)
		{
			if(PetForm.GetStrengthenCount(i) >= m_UpLevel)
			{
				m_ProgressRate ++;
			}
		}
		// The bonus shown is the target level times 1000 percent.
		m_AllTxt.text = TextLocalization.Language.text("stp")+m_ProgressRate+"/33 , [00FFFF]"+ TextLocalization.Language.text("cohtap112")+m_UpLevel+"[-][00FFFF]"+ TextLocalization.Language.text("cohtap1121").Replace("[qw]",m_UpLevel*1000+"%")+"[-]";   
		m_PetHead.spriteName = PetForm.GetName(0);
		m_PetName.text = TextLocalization.Language.text(PetForm.GetName(0));
		m_Wcount.text = PetForm.GetStrengthenCount(0).ToString();
		// Each strengthen level adds 50 percent, so 4 shows "+200% DPS".
		m_Txt.text = "+"+PetForm.GetStrengthenCount(0)*50+"% DPS";
	}
	void OnInfoClick(GameObject i_go)
	{
		
		// The clicked object's name must be an integer pet index, or int.Parse throws.
		int _number = int.Parse(i_go.name);
		m_PetHead.spriteName = PetForm.GetName(_number);
		m_PetName.text = TextLocalization.Language.text(PetForm.GetName(_number));
		m_Wcount.text = PetForm.GetStrengthenCount(_number).ToString();
		m_Txt.text = "+"+PetForm.GetStrengthenCount(_number)*50+"% DPS";
	}
}
