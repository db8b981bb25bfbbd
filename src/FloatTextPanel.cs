/*
 * Keeps a fixed pool of floating text labels for damage-style numbers, plus one separate effect
 * label, all reached through static methods on the single instance stored in Awake. FloatShow
 * hands each new text to the next pooled label in turn, and the EffectTxt methods show, change or
 * hide the one effect label.
 */
using System;
using UnityEngine;
public class FloatTextPanel : MonoBehaviour {
    public static FloatTextPanel instance;
    
    public GameObject m_TextObj;
    private FloatText[] m_FloatText;
    public int m_MaxCount;

    public UILabel m_EffectTxt;

    private int m_Count;

    public DamageColor[] m_DmgColors;
    [Serializable]
    public struct DamageColor
    {
        public Color Color;
        public string ColorRemark;
    } 
    private void Awake() {
        instance = this;
        // Slot 0 reuses the scene's template label and slots 1 to m_MaxCount-1 are clones, so
        // m_MaxCount must be at least 1.
        m_FloatText = new FloatText[m_MaxCount];
        m_FloatText[0] = m_TextObj.GetComponent<FloatText>();
        for (int i = 1; i < m_MaxCount; i++) {//瞬間的な数値を増やす処理
            m_FloatText[i] = Instantiate<FloatText>(m_FloatText[0]);
            m_FloatText[i].transform.parent = transform;
            m_FloatText[i].transform.localScale = new Vector3(1,1,1);
        }
    }

    /// <summary>
    /// ダメージなどの表示（任意のページに対応）
    /// </summary>
    public static void FloatShow(string i_Text, int i_Size, int i_Color,Vector3 i_Position,float i_AlphaSpeed,float i_MoveSpeed) {
        // i_Color is an index into m_DmgColors, so it must be below that array's length.
        Color l_col = instance.m_DmgColors[i_Color].Color;
        instance.m_FloatText[instance.m_Count].Show(i_Text, i_Size, l_col, i_Position, i_AlphaSpeed, i_MoveSpeed);
        // Round-robin reuse: with m_MaxCount 5, calls fill slots 0 to 4 and the sixth call reuses
        // slot 0, restarting whatever text it was showing.
        instance.m_Count++;
        if (instance.m_Count >= instance.m_MaxCount) {
            instance.m_Count = 0;
        }
    }

    public static void EffectTxtShow(string i_Text,int i_Size,Color i_Color, Vector3 i_Position) {
        NguiUtil.SetText(instance.m_EffectTxt,i_Text);
        instance.m_EffectTxt.fontSize = i_Size;
        NguiUtil.SetColor(instance.m_EffectTxt, i_Color);
        instance.m_EffectTxt.transform.position = i_Position;
        instance.m_EffectTxt.SetActive(true);
    }

    /// <summary>
    /// Changes text and size only, leaving the label's visibility, color and position unchanged.
    /// </summary>
    public static void EffectTxtSet(string i_Text, int i_Size) {
        NguiUtil.SetText(instance.m_EffectTxt, i_Text);
        instance.m_EffectTxt.fontSize = i_Size;
    }
	
    public static void EffectTxtClose() {
        instance.m_EffectTxt.SetActive(false);
    }
}
