/*
 * Once at Start, scales the widget by how far width/height departs from 0.5625 either way;
 * 1080x2400 gives 0.45, so 1.25.
 */
using UnityEngine;

[AddComponentMenu("NGUI/UI/Display Fixed Object")]
public class UIFixedScale : MonoBehaviour
{
    void Start()
    {
		float ratio = (float)Screen.width / (float)Screen.height; 
		UIWidget anchor = GetComponent<UIWidget>();

		if (ratio >= 0.5625f)
		    ratio /= 0.5625f;
		else 
		    ratio = 0.5625f / ratio;

		anchor.SetDimensions(Mathf.CeilToInt(anchor.localSize.x * ratio), Mathf.CeilToInt(anchor.localSize.y * ratio));
    }
}
