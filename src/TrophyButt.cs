/*
 * Drives one row of the trophy list, showing a trophy's localized description, icon, progress
 * pips, reward and collect state, and sending the collect request to the server. Trophies come in
 * groups of five consecutive entries in NewAtvice.Trophy. A row starts at a group's first entry,
 * and CheckTrophy moves it forward past entries already collected, stopping at the group's last
 * entry. Collect starts a server query whose callback, OnCollect, grants the reward, refreshes the
 * owning TrophyPanel's gem count, saves, and advances the row in the same way.
 */
using UnityEngine;
using ZallaDexLogin;
using System;

public class TrophyButt : MBehaviour
{
    public CheckinButt rewardSprite;
    public UILabel desLabel;
    public UISprite[] TaskProgress;
    public UISprite complete;
    public UISprite collectButton;
    public UILabel collectButtonTxt;
    public UILabel collectLabel;
    public UISprite Icon;
    public TrophyPanel trophyPsnel;
    /// <summary>
    /// Index into NewAtvice.Trophy of the trophy currently shown; CheckTrophy changes it.
    /// </summary>
    int idx;
    /// <summary>
    /// Name of the shown trophy; the icon is derived from it, and it is sent to the server on
    /// collect.
    /// </summary>
    string trophyName;
    /// <summary>
    /// Full and dimmed tints, used for the progress pips and the collect button.
    /// </summary>
    static Color ON = new Color(1, 1, 1, 1);
    static Color OFF = new Color(.39f, .39f, .39f, 1);

    public void Setup(int trophyIdx)
    {
        idx = trophyIdx;
        trophyName = NewAtvice.Trophy[trophyIdx].TrophyName;
        // Replaces the "[skill]" placeholder with localized text whose key ends with the current
        // character value.
        desLabel.text = TextLocalization.Language.text(NewAtvice.Trophy[trophyIdx].TrophyName).Replace("[skill]",TextLocalization.Language.text("cohtap002" + PxTapGameControl.instance.m_Character));
        // The name needs at least five characters, with digits at positions 2 to 4, or Int32.Parse
        // throws. Characters 2-3 pick the icon family and character 4 gives the progress level, so
        // "06" followed by "2" gives id 6 and progress 2.
        var id = Int32.Parse(trophyName.Substring(2, 2));
        var progress = Int32.Parse(trophyName.Substring(4, 1));
        // Most families choose one of three sprites: one for progress below 3, one for 3 or 4, and
        // one for 5 or more. An id with no case keeps whatever sprite the reused Icon showed
        // before.
        switch (id)
        {
            case 0:
                if (progress < 3)
                    Icon.spriteName = "B001";
                else if (progress >= 3 && progress < 5)
                    Icon.spriteName = "B003";
                else
                    Icon.spriteName = "B005";
                break;
            case 1:
                if (progress < 3)
                    Icon.spriteName = "B002";
                else if (progress >= 3 && progress < 5)
                    Icon.spriteName = "B004";
                else
                    Icon.spriteName = "B006";
                break;
            case 2:
                // This branch does not pad, so progress 1 gives "B0" + 13, which is "B013".
                Icon.spriteName = "B0" + (12 + progress);
                break;
            case 3:
                if (progress < 3)
                    Icon.spriteName = "A001";
                else if (progress >= 3 && progress < 5)
                    Icon.spriteName = "A002";
                else
                    Icon.spriteName = "A003";
                break;
            case 4:
                if (progress < 3)
                    Icon.spriteName = "A004";
                else if (progress >= 3 && progress < 5)
                    Icon.spriteName = "A005";
                else
                    Icon.spriteName = "A006";
                break;
            case 5:
                Icon.spriteName = "A007";
                break;
            case 6:
                // This branch pads to two digits, so progress 2 gives 9, formatted as "09", which
                // makes "B009".
                Icon.spriteName = "B0" + (7 + progress).ToString("00");
                break;
            case 7:
                if (progress < 3)
                    Icon.spriteName = "A010";
                else if (progress >= 3 && progress < 5)
                    Icon.spriteName = "A012";
                else
                    Icon.spriteName = "A014";
                break;
            case 8:
                if (progress < 3)
                    Icon.spriteName = "B018";
                else if (progress >= 3 && progress < 5)
                    Icon.spriteName = "B019";
                else
                    Icon.spriteName = "B020";
                break;
            case 9:
                if (progress < 3)
                    Icon.spriteName = "D004";
                else if (progress >= 3 && progress < 5)
                    Icon.spriteName = "D005";
                else
                    Icon.spriteName = "D006";
                break;
            case 10:
                if (progress < 3)
                    Icon.spriteName = "C001";
                else if (progress >= 3 && progress < 5)
                    Icon.spriteName = "C003";
                else
                    Icon.spriteName = "C005";
                break;
            case 11:
                if (progress < 3)
                    Icon.spriteName = "D001";
                else if (progress >= 3 && progress < 5)
                    Icon.spriteName = "D002";
                else
                    Icon.spriteName = "D003";
                break;
            case 12:
                if (progress < 3)
                    Icon.spriteName = "C002";
                else if (progress >= 3 && progress < 5)
                    Icon.spriteName = "C004";
                else
                    Icon.spriteName = "C006";
                break;
            case 13:
                if (progress < 3)
                    Icon.spriteName = "E002";
                else if (progress >= 3 && progress < 5)
                    Icon.spriteName = "E004";
                else
                    Icon.spriteName = "E005";
                break;
        }
        // All pips are dimmed first and then the first progress pips are lit, so a reused row
        // shows no stale pips; progress must not exceed TaskProgress.Length.
        for (int i = 0; i < TaskProgress.Length; i++)
        {
            NguiUtil.SetColor(TaskProgress[i], OFF);
        }
        for (int i = 0; i < progress; i++)
        {
            NguiUtil.SetColor(TaskProgress[i], ON);
        }

        rewardSprite.qtyLabel.text = 'x' + ACValue.instance.SetString(NewAtvice.Trophy[trophyIdx].reward.amount);
        // Currency rewards take their sprite and name from tables indexed by rewardEnum, while
        // other rewards use the item key.
        if (NewAtvice.Trophy[trophyIdx].reward.rewardType == (int)RewardType.CURRENCY)
        {
            NguiUtil.SetSprite(rewardSprite.itemSprite, CheckinTab.AchieveSpriteInfo[NewAtvice.Trophy[trophyIdx].reward.rewardEnum]);
            rewardSprite.Setup(CheckinTab.currencyString[NewAtvice.Trophy[trophyIdx].reward.rewardEnum], -1);
        }
        else
        {
            NguiUtil.SetSprite(rewardSprite.itemSprite, CheckinTab.ItemSpriteInfo[NewAtvice.Trophy[trophyIdx].reward.item]);
            rewardSprite.Setup(NewAtvice.Trophy[trophyIdx].reward.item, -1);
        }

        rewardSprite.tick.enabled = NewAtvice.Trophy[trophyIdx].collected;
        // Sets one of three states: collected shows the complete mark and disables the button;
        // achieved but not collected enables the button with collect text; in progress disables
        // the button and shows the progress text.
        if (NewAtvice.Trophy[trophyIdx].collected)
        {
            collectLabel.text = TextLocalization.Language.text("atviceover");
            collectLabel.SetActive(false);
            complete.SetActive(true);
            NguiUtil.SetColor(collectButtonTxt, new Color(.69f, .69f, .69f, 1));
            NguiUtil.SetColor(collectButton, OFF);
            collectButton.collider.enabled = false;
        }
        else if (NewAtvice.Trophy[trophyIdx].achieved)
        {
            collectLabel.text = TextLocalization.Language.text("collect");
            collectLabel.SetActive(true);
            complete.SetActive(false);
            collectButtonTxt.color = Color.white;
            NguiUtil.SetColor(collectButton, ON);
            collectButton.collider.enabled = true;
        }
        else
        {
            collectLabel.text = NewAtvice.Trophy[trophyIdx].progress;
            collectLabel.SetActive(true);
            complete.SetActive(false);
            collectButtonTxt.color = new Color(.69f, .69f, .69f, 1);
            NguiUtil.SetColor(collectButton, OFF);
            collectButton.collider.enabled = false;
        }
        // May move this row to the next trophy of the group and call Setup again.
        CheckTrophy();
    }

    public void Collect()
    {
        // The loading overlay stays up until OnCollect hides it.
        Loading.WaitShow();
        GameServer.trophyQuery(trophyName, OnCollect);
    }

    void OnCollect(string error, string message)
    {
        Loading.Hide();
        // On any error nothing is granted and the row is left unchanged, but the save below still
        // runs.
        if (error == null)
        {
            NewAtvice.Trophy[idx].collected = true;
            var reward = NewAtvice.Trophy[idx].reward;
            DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Get", 1);
            if (reward.rewardType == (int)RewardType.CURRENCY)
            {
                // Only currency rewards are added to the save here; in this method, item rewards
                // produce only a notice.
                PXSave.earnCurrency((InGameCurrency)reward.rewardEnum, reward.amount);
                TextEffect.Notice(TextLocalization.Language.text("earn") + " " + reward.amount.ToString("N0") + " " + TextLocalization.Language.text(CheckinTab.currencyString[reward.rewardEnum]));
            }
            else
            {
                TextEffect.Notice(TextLocalization.Language.text("earn") + " [0000D4]" + TextLocalization.Language.text(reward.item));
            }
            trophyPsnel.SetGem();
            rewardSprite.tick.enabled = true;
            collectLabel.text = TextLocalization.Language.text("collected");
            NguiUtil.SetColor(collectButton, OFF);
            collectButton.collider.enabled = false;
            // If this advances to the next trophy, Setup overwrites the "collected" label set
            // above.
            CheckTrophy();
        }
        PXSave.save(true);
    }

    public void CheckTrophy()
    {
        // Steps to the next trophy while the shown one is collected, recursing through Setup. For
        // example, from index 3 a collected trophy moves the row to 4; if 4 is also collected, 5
        // is a group boundary, so idx returns to 4 and the row keeps showing it.
        if (NewAtvice.Trophy[idx].collected)
        {
            idx++;
            if (idx % 5 == 0)
            {
                idx--;
                return;
            }
            Setup(idx);
        }
    }
}
