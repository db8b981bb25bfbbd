/*
 * Fades the attached UILabel in, holds it fully visible for DelayTime seconds, then fades it out.
 * Show resets the timer and starts the coroutine. Start must already have run so the widget is
 * cached.
 */
using UnityEngine;
using System.Collections;

public class UIMove : MonoBehaviour {

    private UIWidget myWidget;
    private float fadeInTimer;
    public float fadeInSpeed;
    public float DelayTime = 3f;

    public void Show()
    {
        fadeInTimer = 0;
        StartCoroutine(Move());
    }

    void Start()
    {
        myWidget = GetComponent<UILabel>();
    }

    private IEnumerator Move()
    {
        // The timer is clamped to [0,1], so the loop ends exactly at 1; fadeInSpeed must be
        // positive or it never gets there.
        while (fadeInTimer != 1)
        {
            fadeInTimer += Time.deltaTime * fadeInSpeed;
            fadeInTimer = Mathf.Clamp(fadeInTimer, 0, 1);
            myWidget.alpha = Mathf.Lerp(0, 1, fadeInTimer);
            yield return new WaitForSeconds(Time.deltaTime);
        }

        myWidget.alpha = 1;
        fadeInTimer = 1;

        yield return new WaitForSeconds(DelayTime);

        while (fadeInTimer != 0)
        {
            fadeInTimer -= Time.deltaTime * fadeInSpeed;
            fadeInTimer = Mathf.Clamp(fadeInTimer, 0, 1);
            // 1 - Lerp(1,0,t) equals t, so alpha falls with the timer toward 0.
            myWidget.alpha = 1 - Mathf.Lerp(1, 0, fadeInTimer);
            yield return new WaitForSeconds(Time.deltaTime);
        }

        myWidget.alpha = 0;
    }
}
