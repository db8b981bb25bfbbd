using System.Collections;
using UnityEngine;

/// <summary>
///     NGUI飄浮文字
/// </summary>
public class FloatText : MonoBehaviour {
    public float m_AlphaSpeed; // 淡出速度
    public float m_MoveSpeed; // 移動速度
    public Vector3 m_ShowPostiton; // 移動距離

    private UIWidget myWidget;
    private float fadeInTimer;
    private float flyInTimer;
    private Vector3 origPos;
    private Vector3 startPos;

    private void OnEnable() {
        myWidget = GetComponent<UIWidget>();
        origPos = myWidget.cachedTransform.localPosition;
        // The motion starts at m_ShowPostiton away from the resting position and ends on it.
        startPos = origPos + m_ShowPostiton;
        StartCoroutine(tween());
    }
    /// <summary>
    ///     顯示飄浮文字 
    /// </summary>
    /// <param name="i_Text">文字</param>
    /// <param name="i_Size">尺寸</param>
    /// <param name="i_Color">顏色</param>
    /// <param name="i_Position">位置</param>
    public void Show(string i_Text, int i_Size, Color i_Color, Vector3 i_Position, float i_AlphaSpeed, float i_MoveSpeed) {
        UILabel _label = GetComponent<UILabel>();
        _label.text = i_Text;
        _label.fontSize = i_Size;
        _label.gradientBottom = i_Color;
        transform.localPosition = i_Position;
        m_AlphaSpeed = i_AlphaSpeed;
        m_MoveSpeed = i_MoveSpeed;
        // Activating the object triggers OnEnable, which starts the tween, so all fields must be
        // set before this line. A slot still on screen is switched off first, which stops its
        // tween, so OnEnable starts the new one from the new position.
        gameObject.SetActive(false);
        gameObject.SetActive(true);
    }
    
    private IEnumerator tween() {
        fadeInTimer = flyInTimer = 0;
        // The loop runs until both timers pass 1, so the slower of fade and motion sets the
        // length; a speed of 0 keeps it from ever ending.
        while (fadeInTimer <= 1 || flyInTimer <= 1) {
            // Unscaled time keeps the animation running while the game is paused or slowed.
            fadeInTimer += Time.unscaledDeltaTime * m_AlphaSpeed;
            flyInTimer += Time.unscaledDeltaTime * m_MoveSpeed;
            myWidget.alpha = Mathf.Lerp(1, 0, fadeInTimer);
            myWidget.cachedTransform.localPosition = Vector3.Lerp(startPos, origPos, flyInTimer);
            yield return null;
        }
        gameObject.SetActive(false);
    }
}
