/*
 * Shows a number as digit sprites named m_HeadText plus the digit, filling m_Number from the
 * lowest digit up. It turns on one separator per full group of three beyond the first.
 */
using UnityEngine;

public class SpriteNumber : MonoBehaviour 
{
	public string m_HeadText;

	public UISprite[] m_Number;

	public GameObject[] m_Dot;

    public UITable m_Table = null;

    public UIGrid m_Grid = null;

    public void SetNumber(long i_num)
    {
        SetNumber(i_num.ToString());
    }
    public void SetNumber(int i_num)
    {
        SetNumber(i_num.ToString());
    }
    public void SetNumber(ulong i_num)
    {
        SetNumber(i_num.ToString());
    }

    public void SetNumber(string i_numText)
    {
        for (int i = 0; i < m_Number.Length; i++)
        {
            if (i_numText.Length > i)
            {
                m_Number[i].gameObject.SetActive(true);
                m_Number[i].spriteName = m_HeadText + i_numText[i_numText.Length - 1 - i];
            }
            else
            {
                m_Number[i].gameObject.SetActive(false);
            }
        }
        // Integer division: "1234567" has length 7, so (7-1)/3 gives 2 separators; an empty string
        // gives 0.
        long dotCount = (i_numText.Length - 1) / 3;
        for (int i = 0; i < m_Dot.Length; i++)
        {
            m_Dot[i].SetActive(i < dotCount);
        }

        // Null-checked: either layout may be unassigned.
        if(m_Table != null)
            m_Table.repositionNow = true;

        if (m_Grid != null)
            m_Grid.repositionNow = true;
    }
}
