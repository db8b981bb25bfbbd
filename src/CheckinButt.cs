/*
 * Shows a localized tooltip while a check-in slot is pressed and, on release, asks CheckinTab to
 * collect that slot's index; id stays 0 until Setup runs.
 */
using UnityEngine;

public class CheckinButt : MonoBehaviour
{
    public UISprite mySprite;
    public UISprite itemSprite;
    public UISprite tick;
    public UILabel qtyLabel;

    string tooltip;
    int id;

    public void Setup(string _tooltip, int _id)
    {
        id = _id;
        tooltip = _tooltip;
    }

    void OnPress(bool pressed)
    {
        if (pressed)
        {
            UITooltip.Show(TextLocalization.Language.text(tooltip));
        }
        else if (id >= 0)
        {
            CheckinTab.instance.Collect(id);
        }
    }
}
