/*
 * Plays the reveal of equipment pulled from a box. SetBoxEM resets the panel and starts the ShowEM
 * coroutine, which brings the items out one at a time, plays a rarity effect, then settles each
 * item into a three-column grid. The stop button sets m_isStop, which the coroutine checks every
 * frame to snap the current item into place. While m_PlayState is isPlay, item clicks are ignored;
 * after that, clicking an item opens its info panel. Level-up effects spawned during the reveal
 * are kept in m_EmLevelUp and closed when the panel is disabled.
 */
using UnityEngine;
using System.Collections;
using TextLocalization;

public class EarnEquipment : MonoBehaviour {

    public UILabel m_title;

    public EquipmentItem[] m_Item;

    public EquipmentInfo m_EmInfo;

    AnimationState m_PlayState;

    public GameObject m_StopUI;

    bool m_isStop;

    /// <summary>
    /// One slot per grid position; the reveal writes slot i, so at most twelve items fit.
    /// </summary>
    GFXS[] m_EmLevelUp = new GFXS[12];

    /// <summary>
    /// Effect of the item currently being revealed, kept so SkipReveal can move it aside.
    /// </summary>
    GFX m_EranEffect;

    public void SetBoxEM(int i_Count)
    {

        UIEventListener.Get(m_StopUI).onClick = OnStop;

        m_StopUI.SetActive(true);

        m_EmInfo.Close();

        this.gameObject.SetActive(true);
        for (int i = 0; i < m_Item.Length; i++)
        {
            UIEventListener.Get(m_Item[i].gameObject).onClick = OnClick;
            m_Item[i].CloseUI();
        }
        

        // The "[X]" placeholder in the localized title is replaced by the item count.
        m_title.text = TextLocalization.Language.text("EMtxt014").Replace("[X]", i_Count.ToString());

        m_PlayState = AnimationState.isPlay;


        StartCoroutine(ShowEM(i_Count));
    }

    void OnStop(GameObject go)
    {
        m_isStop = true;

    }

    void OnClick(GameObject i_Item)
    {
        if (m_PlayState == AnimationState.isPlay)
            return;

        Vector3 pos;


        // The info panel sits 95 units below the item, and its x follows the item's column: -150
        // for left items, 0 for the centre, 150 for the right.
        if (i_Item.transform.localPosition.x < 0)
        {
            pos = new Vector3(-150f, i_Item.transform.localPosition.y - 95f, 0f);

        }
        else if (i_Item.transform.localPosition.x == 0)
        {
            pos = new Vector3(0f, i_Item.transform.localPosition.y - 95f, 0f);
        }
        else
        {
            pos = new Vector3(150f, i_Item.transform.localPosition.y - 95f, 0f);
        }

        m_EmInfo.ShowInfo(pos, i_Item.GetComponent<EquipmentItem>().m_Equipment.spriteName);
    }

    IEnumerator ShowEM(int i_Max)
    {
        // i_Max must not exceed m_Item.Length.
        for (int i = 0; i < i_Max; i++)
        {

            // Each item starts at (1,1,1) at 1.2 scale before it moves to its grid slot.
            m_Item[i].transform.localPosition = Vector3.one;
            m_Item[i].transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);

            m_Item[i].OpenUI();


            // The frame sprite picks the effect: Level3 and Level2 frames get pooled effects, and
            // any other frame gets none.
            switch (m_Item[i].m_FromUI.spriteName)
            {
                case "Level3":
                    m_EranEffect = ObjectPool.instance.GetObj<GFX>("EMEranS");
                    m_EranEffect.Setup(m_Item[i].transform.position);
                    break;

                case "Level2":
                    m_EranEffect = ObjectPool.instance.GetObj<GFX>("EMEranA");
                    m_EranEffect.Setup(m_Item[i].transform.position);
                    break;

                default:
                    m_EranEffect = null;
                    break;
            }



            // Items without an effect hold for 0.1 seconds; items with one hold for the effect's
            // lifetime.
            float _time = 0.1f;



            if (m_EranEffect != null)
            {
                    _time = m_EranEffect.lifeTime;
            }



            while (_time > 0)
            {

                if (m_isStop)
                {
                    // Stop snaps only the current item. The flag is cleared in SkipReveal, so later
                    // items still animate.
                    SkipReveal(i);     // 更改到棒子旁邊 順便刪除效果
                    break;
                }

                _time -= Time.deltaTime;

                yield return new WaitForEndOfFrame();
            }




            m_Item[i].transform.localPosition = SetPosition(i);
            m_Item[i].transform.localScale = Vector3.one;

            yield return new WaitForSeconds(0.5f);

            // A stop pressed in the pause after an item has no item to snap, so it is dropped.
            m_isStop = false;



            // The first character of the sprite name is a one-based group number, so a name
            // starting with "3" is looked up in group 2.
            int _idx = int.Parse(m_Item[i].m_Equipment.spriteName.Substring(0, 1)) - 1;

            for (int j = 0; j < EquipmentForm.GetEMQuantity(_idx); j++)
            {
                // The scan stops at the first owned entry with the same name, and field 4 of that
                // entry decides the level-up effect.
                if (EquipmentForm.GetEMHave(_idx, j, 0) == m_Item[i].m_Equipment.spriteName)
                {
                    if (int.Parse(EquipmentForm.GetEMHave(_idx, j, 4)) > 1)           //如果是超過1等以上 必會冒出升級圖
                    {
                        m_EmLevelUp[i] = ObjectPool.instance.GetObj<GFXS>("EmLevelUP");

                        m_EmLevelUp[i].SetOpen(m_Item[i].transform.position);
                    }
                    break;
                }
            }
        }

        // Clicks are allowed and the stop button is hidden only after the last item settles.
        m_PlayState = AnimationState.theEnd;

        m_StopUI.SetActive(false);
    }

    void SkipReveal(int i_Index)
    {
        m_isStop = false;

        m_Item[i_Index].transform.localPosition = SetPosition(i_Index);
        m_Item[i_Index].transform.localScale = new Vector3(1f, 1f, 1f);

        if (m_EranEffect != null)
        {
            m_EranEffect.transform.position = new Vector3(0, -100, 0);
        }
    }

    void OnDisable()
    {
        for (int i = 0; i < m_EmLevelUp.Length; i++)
        {
            if (m_EmLevelUp[i] != null && m_EmLevelUp[i].gameObject.activeInHierarchy)
            {
                m_EmLevelUp[i].SetClose();
            }
        }
    }


    /// <summary>
    /// Rows sit at y 255, 85, -85 and -255, and columns at x -180, 0 and 180. Index 4 gives (0,
    /// 85), and any index of 11 or more falls to the bottom right.
    /// </summary>
    Vector3 SetPosition(int i_number)
    {
        switch (i_number)
        {
            case 0:
                return new Vector3(-180f, 255f, 0f);

            case 1:
                return new Vector3(0f, 255f, 0f);

            case 2:
                return new Vector3(180f, 255f, 0f);

            case 3:
                return new Vector3(-180f, 85f, 0f);

            case 4:
                return new Vector3(0f, 85f, 0f);

            case 5:
                return new Vector3(180f, 85f, 0f);

            case 6:
                return new Vector3(-180f, -85f, 0f);

            case 7:
                return new Vector3(0f, -85f, 0f);

            case 8:
                return new Vector3(180f, -85f, 0f);

            case 9:
                return new Vector3(-180f, -255f, 0f);

            case 10:
                return new Vector3(0f, -255f, 0f);

            default:
                return new Vector3(180f, -255f, 0f);
        }
    }

    enum AnimationState
    {
        isPlay,
        theEnd,
    }
    
	
}
