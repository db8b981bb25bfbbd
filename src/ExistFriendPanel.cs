/*
 * Shows the friend list through a fixed set of FriendButt rows that are refilled as the list
 * scrolls, or an empty message when GameServer.FriendList has no entries. When the dragged panel
 * passes 90 units down, or drops below 0 with start above 0, start moves by one and the rows are
 * rebound. The panel position and clip offset then shift back by 90, so the content seems to
 * scroll while the rows stay put. FriendButt reads the static SendMail set in Awake, and after
 * each server change it sends OnDataModify here, which redraws from the top.
 */
using UnityEngine;

public class ExistFriendPanel : MonoBehaviour
{

	private bool m_IsHaveData = false;  // Have Data
	private int start;

	public static GameObject SendMail;
	
	public UIPanel myPanel;
	public Transform panelTrans;
	public FriendButt[] buttons = new FriendButt[8];
	
	public GameObject m_DataScrollView;
	public GameObject m_emptyDataMessage;  // Have Data or NOT
	
	public ButtonRadioSwitchPanel m_CahngePageButton;
	
	public GameObject sendMail;

	private void Awake()
	{
		SendMail = sendMail;
	}

	private void OnEnable()
	{
		OpenScrollView((ZallaDexLogin.GameServer.FriendList.Length > 0));				// Have Data
	}

	private void OnDisable()
	{
		UITooltip.Hide();
	}

	private void Update()
	{
		if (!m_IsHaveData)
		{
			return;
		}

		if (panelTrans.localPosition.y > 90f)
		{
			flipDown();
		}
		else if (panelTrans.localPosition.y < 0 && start > 0)
		{
			flipUp();
		}
	}

	private void flipDown()
	{
		// Stops once the last row shows the last friend: with 10 friends and 8 rows, start goes no
		// higher than 2.
		if (start + buttons.Length >= ZallaDexLogin.GameServer.FriendList.Length)
		{
			return;
		}

		start++;
		SetDataToButton();

		panelTrans.localPosition -= new Vector3(0f, 90f, 0f);
		myPanel.clipOffset += new Vector2(0, 90f);
	}

	private void flipUp()
	{
		start--;
		SetDataToButton();

		panelTrans.localPosition += new Vector3(0f, 90f, 0f);
		myPanel.clipOffset -= new Vector2(0, 90f);
	}

	private void SetDataToButton()
	{
		for (int i = 0; i < buttons.Length; i++)
		{
			if (start + i < ZallaDexLogin.GameServer.FriendList.Length)
			{
				buttons[i].Setup(ZallaDexLogin.GameServer.FriendList[start + i], FriendPanelType.Friend);
			}
			else
			{
				buttons[i].disable();
			}
		}
	}

	public void OnDataModify()
	{
		OpenScrollView((ZallaDexLogin.GameServer.FriendList.Length > 0));				// Have Data
	}

	private void OpenScrollView(bool iOpen)			// ScrollView or EmptyMessage
	{
		if (iOpen)
		{
			m_IsHaveData = true;
			m_DataScrollView.SetActive(true);
			m_emptyDataMessage.SetActive(false);
			
			start = 0;

			SetDataToButton();

			panelTrans.localPosition = new Vector3(0f, 0f, 0f);
			myPanel.clipOffset = new Vector2(0, 0);
		}
		else
		{
			m_IsHaveData = false;
			m_DataScrollView.SetActive(false);
			m_emptyDataMessage.SetActive(true);
		}

	}

	public void OnToSearchButtonClick()
	{
		m_CahngePageButton.OnPress(true);
	}
}
