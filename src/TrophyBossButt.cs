/*
 * Fills one daily-boss trophy row from the shared DailyBossTask.Trophy list. SetTrophy reads the
 * entry at the given index and sets the localized title, the reward quantity, the reward icon and
 * button setup, a boss icon chosen by index, and a collected tick. Entries below
 * PXSave.instance.DailyBoss are shown as collected.
 */
using UnityEngine;

public class TrophyBossButt : MonoBehaviour {

    public UILabel Title;
    public CheckinButt Btn;
    public UISprite BossIcon;
	
    private int Idx;
    private string IdxName;

    public void SetTrophy(int i_idx)
    {
        Idx = i_idx;
        IdxName = DailyBossTask.Trophy[Idx].TrophyName;
        Title.text = TextLocalization.Language.text(IdxName);

        // Amounts below 2, including zero or negatives, all display as x1; larger amounts go
        // through ACValue formatting.
        if (DailyBossTask.Trophy[Idx].reward.amount < 2)
        {
            Btn.qtyLabel.text = "x1";
        }
        else
        {
            Btn.qtyLabel.text = "x" + ACValue.instance.SetString(DailyBossTask.Trophy[Idx].reward.amount);
        }

        // Currency rewards look up the currency sprite and name tables by rewardEnum; any other
        // reward looks up the item sprite table by its item key.
        if (DailyBossTask.Trophy[Idx].reward.rewardType == (int)RewardType.CURRENCY)
        {
            NguiUtil.SetSprite(Btn.itemSprite, CheckinTab.dailyBosscurrencySpriteInfo[DailyBossTask.Trophy[Idx].reward.rewardEnum]);
            Btn.Setup(CheckinTab.currencyString[DailyBossTask.Trophy[Idx].reward.rewardEnum], -1);
        }
        else
        {
            NguiUtil.SetSprite(Btn.itemSprite, CheckinTab.dailyBossItemSpriteInfo[DailyBossTask.Trophy[Idx].reward.item]);
            Btn.Setup(DailyBossTask.Trophy[Idx].reward.item, -1);
        }

        // The icon cycles every five trophies; see BossIconName.
        BossIcon.spriteName =BossIconName(Idx, DailyBossTask.Trophy[Idx].achieved);

        // This replaces the quantity text set above with the localized collected label.
        if (Idx < PXSave.instance.DailyBoss)
        {
            Btn.qtyLabel.text = TextLocalization.Language.text("collected");
            Btn.tick.enabled = true;
        }
        else
        {
            Btn.tick.enabled = false;
        }

    }

    private string BossIconName(int _Idx, bool _Achieved)
    {
        // Index modulo 5 picks one of five icons, e.g. index 7 gives 7 % 5 = 2 and DB003.
        if (_Idx % 5 == 0)
            return "DB001";
        else if (_Idx % 5 == 1)
            return "DB002";
        else if (_Idx % 5 == 2)
            return "DB003";
        else if (_Idx % 5 == 3)
            return "DB004";
        else
            return "DB005";
    }
}
