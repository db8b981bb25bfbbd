/*
 * Builds a vertical list with one TrophyButt row per group of five trophies, cloned from a
 * template row and spaced rowHeight apart, and keeps the gem label current. When the panel is
 * scrolled past set bounds, Update shifts the first shown group by one and moves the panel back by
 * a row, so the view stays in place while the rows change content.
 */
using UnityEngine;

public class TrophyPanel : MBehaviour
{
    public TrophyButt button;
    public UIPanel myPanel;
    public Transform panelTrans;
    public float rowHeight = 90.0f;
    public UILabel gemValue;

    private int buttonCount;
    private TrophyButt[] buttons;
    private int start;
    private bool initialized;

    // Use this for initialization
    void Start()
    {
        // Counts the rows that fit in the clip height plus two spares; it is used only as the
        // scroll limit in Update.
        buttonCount = Mathf.CeilToInt(myPanel.baseClipRegion.w / rowHeight) + 2;
        // Trophies past the last full group of five get no row.
        buttons = new TrophyButt[NewAtvice.Trophy.Length / 5];
        for (int i = 0; i < buttons.Length; i++)
        {
            if (i == 0)
            {
                buttons[0] = button;
                buttons[0].Setup(0);
                continue;
            }

            buttons[i] = Instantiate(button);
            buttons[i].transform.parent = button.transform.parent;
            buttons[i].transform.localScale = button.transform.localScale;
            buttons[i].transform.localPosition = button.transform.localPosition + Vector3.up * rowHeight * -i;
            // Each row gets the first trophy of its group: with 50 trophies, start 0 and i 3 give
            // index 15.
            buttons[i].Setup((start + i) * 5 % NewAtvice.Trophy.Length);
        }
        initialized = true;
    }

    void Refresh()
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].Setup((start + i) * 5 % NewAtvice.Trophy.Length);
        }
    }

    void OnEnable()
    {
        // Skips the refresh before Start has built the rows, since there is nothing to refresh
        // yet.
        if (initialized)
            Refresh();
        gemValue.text = PXSave.instance.gem.ToString("N0");
    }

    void OnDisable()
    {
        UITooltip.Hide();
    }

    void Update()
    {
        // Scrolling past 2.5 rows advances the list by one group, and falling below 1.5 rows moves
        // it back by one.
        if (start + buttonCount < NewAtvice.Trophy.Length)
            if (panelTrans.localPosition.y > rowHeight * 2.5f)
                flipDown();
        if (start > 0)
            if (panelTrans.localPosition.y < rowHeight * 1.5f)
                flipUp();
    }

    private void flipDown()
    {
        start += 1;
        Refresh();
        panelTrans.localPosition -= new Vector3(0, rowHeight, 0);
        myPanel.clipOffset += new Vector2(0, rowHeight);
    }
    private void flipUp()
    {
        start -= 1;
        Refresh();
        panelTrans.localPosition += new Vector3(0, rowHeight, 0);
        myPanel.clipOffset -= new Vector2(0, rowHeight);

    }
    public void SetGem()
    {
        gemValue.text = PXSave.instance.gem.ToString("N0");
    }
}
