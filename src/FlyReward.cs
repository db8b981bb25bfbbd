/*
 * Runs a tappable reward creature through a small state machine. Show fades it in at m_InPos,
 * Update walks it out to m_OutPos, circles the MovePath points a set number of times and walks it
 * back, and then a coroutine fades it out. A tap in any state other than idle calls OnOpenReward,
 * which records the tap, plays an effect and rolls a weighted reward between skill buffs, coins
 * and, in one mode, gems or a reward panel.
 */
using UnityEngine;
using System.Collections;

public class FlyReward : MonoBehaviour {
    /// <summary>
    /// 0=text,1=direct
    /// </summary>
    public int m_RWNumber;
    /// <summary>
    /// The creature whose sprites, position and facing this component drives.
    /// </summary>
    public GameObject m_Bakemono;
    public Transform m_OutPos;
    public Transform m_InPos;
    public Animator m_BA;
    public HeroSkill[] m_HeroSkill;
    /// <summary>
    /// m_addSkill, m_addCoin and m_addGem are relative weights: a reward roll is a float from 0 up
    /// to their sum, and the band it falls into picks the reward type.
    /// </summary>
    public float m_addSkill;
    public float m_addCoin;
    public float m_addGem;
    /// <summary>
    /// Number of full laps around the MovePath points before the creature heads back to m_InPos.
    /// </summary>
    public int m_Ring = 2;
    /// <summary>
    /// -1 idle or fading in, 0 walking out, 1 circling, 2 walking back, 3 fading out.
    /// </summary>
    private int m_State = -1;
    private float m_Speed = 3f;
    private bool m_DoubleRW;
    private int m_RingCount;
    private enum MoveDirection {
        Left,
        Right
    }
    private int m_PosIndex;
    private MoveDirection m_Direction;
    public void Init() {
        m_Bakemono.SetActive(false);
    }

    private void Update() {
        // Whenever the game's reward flag is off, the creature is hidden on every frame, whatever
        // its state.
        if (PxTapGameControl.instance.m_isReward == false) {
            m_Bakemono.SetActive(false);
            return;
        }
        if (m_State < 0) { return; }

        if (m_State == 0) {
            // An exact distance test works because MoveTowards lands exactly on the target once
            // the remaining gap is smaller than one step.
            if (Vector3.Distance(m_Bakemono.transform.position, m_OutPos.position) > 0f) {
                // A target to the right flips the sprite with x scale -1, and a target to the left
                // restores scale 1.
                if (m_Bakemono.transform.position.x < m_OutPos.position.x) {
                    m_Bakemono.transform.localScale = new Vector3(-1, 1, 1);
                }
                else {
                    m_Bakemono.transform.localScale = new Vector3(1, 1, 1);
                }
                m_Bakemono.transform.position = Vector3.MoveTowards(m_Bakemono.transform.position, m_OutPos.position, Time.deltaTime * m_Speed);
            }
            else {
                // With a double reward, m_RWNumber fixes the lap direction, so two creatures with
                // different numbers circle opposite ways. Otherwise the direction is random.
                if (m_DoubleRW) {
                    if (m_RWNumber == 0) {
                        m_Direction = MoveDirection.Left;
                        m_PosIndex = 1;
                    }
                    else {
                        m_Direction = MoveDirection.Right;
                        m_PosIndex = MovePath.SheepMoveLength - 1;
                    }
                }
                else {
                    m_Direction = (MoveDirection)UnityEngine.Random.Range(0, 2);
                    // Left walks forward from point 1 and Right walks backward from the last
                    // point.
                    m_PosIndex = (m_Direction == MoveDirection.Left) ? 1 : MovePath.SheepMoveLength - 1;
                }
                m_State = 1;
            }
        }
        else if (m_State == 1) {
            if (m_Bakemono.transform.position.x < MovePath.GetSheepMovePoint(m_PosIndex).x) {
                m_Bakemono.transform.localScale = new Vector3(-1, 1, 1);
            }
            else {
                m_Bakemono.transform.localScale = new Vector3(1, 1, 1);
            }
            m_Bakemono.transform.position = Vector3.MoveTowards(m_Bakemono.transform.position, MovePath.GetSheepMovePoint(m_PosIndex), Time.deltaTime * m_Speed);

            if (Vector3.Distance(m_Bakemono.transform.position, MovePath.GetSheepMovePoint(m_PosIndex)) <= 0f) {
                // One count is used per point reached. With 8 path points and m_Ring 2, Show sets
                // 16, so the creature reaches 16 points and then leaves.
                m_RingCount--;
                // The index wraps at both ends so the creature loops the path in either direction.
                m_PosIndex += (m_Direction == MoveDirection.Left) ? 1 : -1;
                if (m_PosIndex < 0) {
                    m_PosIndex = MovePath.SheepMoveLength - 1;
                }
                else if (m_PosIndex >= MovePath.SheepMoveLength) {
                    m_PosIndex = 0;
                }

                if (m_RingCount <= 0) {
                    m_State = 2;
                }
            }
        }
        else if (m_State == 2) {
            if (Vector3.Distance(m_Bakemono.transform.position, m_InPos.position) > 0f) {
                if (m_Bakemono.transform.position.x < m_InPos.position.x) {
                    m_Bakemono.transform.localScale = new Vector3(-1, 1, 1);
                }
                else {
                    m_Bakemono.transform.localScale = new Vector3(1, 1, 1);
                }
                m_Bakemono.transform.position = Vector3.MoveTowards(m_Bakemono.transform.position, m_InPos.position, Time.deltaTime * m_Speed);
            }
            else {
                m_State = 3;
                // State 3 makes the coroutine take its fade-out branch.
                StartCoroutine(RWAlphaAnimator());
            }
        }
    }
    /// <summary>
    /// Filled by Show, so Show must run before the fade coroutine or any later Update touches it.
    /// </summary>
    private SpriteRenderer[] m_Renderers;

    public void Show(int i_count) {
        // i_count above 1 switches to the fixed-direction laps in Update.
        m_RingCount = MovePath.SheepMoveLength * m_Ring;
        m_DoubleRW = i_count > 1;

        m_Renderers = m_Bakemono.GetComponentsInChildren<SpriteRenderer>();
        foreach (var i_ren in m_Renderers) {
            i_ren.color = new Color(1, 1, 1, 0);
        }
        m_Bakemono.transform.position = m_InPos.position;
        // m_State is -1 here, so the coroutine fades the creature in.
        StartCoroutine(RWAlphaAnimator());
    }

    private IEnumerator RWAlphaAnimator() {
        // The run animation stays off during both fades and is switched on only once the fade-in
        // ends.
        m_BA.SetBool("run",false);
        if (m_State == -1) {
            m_Bakemono.SetActive(true);
            float l_i = 0f;
            // Alpha rises by the frame time each frame, so the fade lasts about one second
            // whatever the frame rate.
            while (l_i < 1f) {
                foreach (var i_ren in m_Renderers) {
                    i_ren.color = new Color(1, 1, 1, l_i);
                }
                yield return new WaitForEndOfFrame();
                l_i += Time.deltaTime;
            }
            // Taps are accepted only from this point, because OnOpenReward ignores state -1.
            m_State = 0;
             m_BA.SetBool("run",true);
        }
        else if (m_State == 3) {
            float l_i = 1f;
            while (l_i >=0f) {
                foreach (var i_ren in m_Renderers) {
                    i_ren.color = new Color(1, 1, 1, l_i);
                }
                yield return new WaitForEndOfFrame();
                l_i -= Time.deltaTime;
            }
            m_Bakemono.SetActive(false);
            m_State = -1;
        }
    }

    public void OnOpenReward() {
        // Taps during the fade-in or when idle do nothing.
        if (m_State < 0) { return; }
        DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Touchmoney");
        // Both counters are read as plain numbers, incremented and cast back to their save types.
        PXSave.instance.TouchRewardCount = (GameSecurity.safeInt)((int)PXSave.instance.TouchRewardCount + 1);
        PXSave.instance.Daily_TouchRewardCount = (GameSecurity.safeDouble)((double)PXSave.instance.Daily_TouchRewardCount + 1d);
        GFX l_GFX = ObjectPool.instance.GetObj<GFX>("RewardBoom");
        l_GFX.Setup(m_Bakemono.transform.position);
        // Reset before the reward roll so Update stops moving the creature at once.
        m_State = -1;

        m_Bakemono.SetActive(false);
        // The full BuffBall table, with gems and panel rewards, is used only when m_VIPvodeo is
        // off and m_RWNumber is 0. All other cases use BuffBallNot.
        if (!PxTapGameControl.instance.m_VIPvodeo) {
            if (m_RWNumber == 0) {
                BuffBall();
            }
            else {
                BuffBallNot();
            }
        }
        else
        {
            BuffBallNot();
        }
    }

    private void BuffBallNot() {
        // The roll covers skill and coin bands only. A roll of exactly 0 fits neither band and
        // grants nothing.
        float l_result = Random.Range(0f,m_addSkill+m_addCoin);

        int l_Skill = 0;
        if (l_result > 0f && l_result <= m_addSkill) {
            // Random.Range with ints excludes its upper bound, so the roll is 1 to 8364 and each
            // of the four skills gets a band of 2091 values.
            int l_roll = Random.Range(1,8365);
            if (l_roll <= 2091) {
                l_Skill = 1;
            }
            else if (l_roll > 2091 && l_roll <= 4182) {
                l_Skill = 2;
            }
            else if (l_roll > 4182 && l_roll <= 6273) {
                l_Skill = 3;
            }
            else if (l_roll > 6273 && l_roll <= 8364) {
                l_Skill = 4;
            }

            //もし習得していたら順次更新し一周したら中止する
            int l_FirstSkill = l_Skill;
            // States 2 and 4 mean the skill can't be buffed; step to the next skill, wrapping from
            // 4 to 1, and give up on returning to the start.
            while (HeroSkillForm.GetSkillState(l_Skill) == 2 || HeroSkillForm.GetSkillState(l_Skill) == 4) {
                if (l_Skill == 4)
                {
                    l_Skill = 1;
                }
                else
                {
                    l_Skill++;
                }
                if (l_Skill == l_FirstSkill) {
                    l_Skill = 0;
                    break;
                }
            }
            //全部習得している場合はSkillはせず
            if (l_Skill == 0) {
                // Pushes the roll into the coin band, so having every skill owned turns a skill
                // reward into coins.
                l_result = m_addSkill + 1;
            }
        }

        if (l_result > 0f && l_result <= m_addSkill) {
            m_HeroSkill[l_Skill].BuffSkill();
        }
        else if (l_result > m_addSkill && l_result <= m_addSkill + m_addCoin) {
            double l_quantity;
            // The payout is ten times the boss money, rounded up. For example, m_BossMoney 0.25
            // gives ceil(2.5) = 3.
            double l_BossMoney = System.Math.Ceiling(PxTapGameControl.instance.m_BossMoney * 10d);
            // The number of coins sprayed equals that value but is capped at 6, so 3 gives 3 coins
            // and 40 gives 6.
            if (l_BossMoney < 6){
                l_quantity = (int)l_BossMoney;
            }
            else{
                l_quantity = 6;
            }
            double l_bonus = (PetForm.GetPetSkillCoin() + HeroForm.instance.m_AddCoinServerBuff);
            // The bonus is a percentage. With payout 3 and bonus 20, the granted and displayed
            // amount is 3 × 1.2 = 3.6.
            string l_getStr = ACValue.instance.SetString(l_BossMoney * (1 + (l_bonus/100)));
            
            SprayCGValue.instance.SetCoin((int)l_quantity,l_BossMoney * (1 + (l_bonus/100)),GetBakemonoPosition());
            // Shown through the floating text pool, using color index 1 from
            // FloatTextPanel.m_DmgColors.
            FloatTextPanel.FloatShow(l_getStr,20,1,new Vector3(0,200,0),3f,2f);
        }
    }

    private void BuffBall() {
        // Gems take the top band of this roll, above skill and coin.
        float l_result = Random.Range(0f, m_addSkill + m_addGem + m_addCoin);
        int l_Skill = 0;
        if (l_result > 0f && l_result <= m_addSkill) {
            // The roll is 1 to 9998. Skills 1 to 4 keep the same bands as BuffBallNot, and skill 5
            // gets 8365 to 9998.
            int l_roll = Random.Range(1, 9999);
            if (l_roll <= 2091) {
                l_Skill = 1;
            }
            else if (l_roll > 2091 && l_roll <= 4182) {
                l_Skill = 2;
            }
            else if (l_roll > 4182 && l_roll <= 6273) {
                l_Skill = 3;
            }
            else if (l_roll > 6273 && l_roll <= 8364) {
                l_Skill = 4;
            }
            else if (l_roll > 8364 && l_roll <= 9998) {
                l_Skill = 5;
            }

            //もし習得していたら順次更新し一周したら中止する
            int l_FirstSkill = l_Skill;
            while (HeroSkillForm.GetSkillState(l_Skill) == 2 || HeroSkillForm.GetSkillState(l_Skill) == 4) {
                // Here the wrap goes from 5 to 1, so skill 5 is also checked for being owned.
                if (l_Skill == 5)
                {
                    l_Skill = 1;
                }
                else
                {
                    l_Skill++;
                }
                if (l_Skill == l_FirstSkill) {
                    l_Skill = 0;
                    break;
                }
            }
            //全部習得している場合はSkillはせず
            if (l_Skill == 0) {
                l_result = m_addSkill + 1;
            }
        }

        if (l_result > 0f && l_result <= m_addSkill) {
            if (l_Skill == 5) {
                // Skill 5 opens the reward panel instead of buffing an m_HeroSkill entry.
                PxTapGameControl.instance.m_RewardPanelUI.OpenUI("skill", 0);
            }
            else {
                m_HeroSkill[l_Skill].BuffSkill();
            }
        }
        else if (l_result > m_addSkill && l_result <= m_addSkill + m_addCoin) {
            // Inside the coin band, 1 to 7685 grants the boss-scaled coin spray and 7686 to 9998
            // opens the coin panel.
            int l_rewardtype = Random.Range(1, 9999);
            if (l_rewardtype <= 7685) {
                double l_quantity;
                double l_BossMoney = System.Math.Ceiling(PxTapGameControl.instance.m_BossMoney * 10d);
                if (l_BossMoney < 6){
                    l_quantity = (int)l_BossMoney;
                }
                else{
                    l_quantity = 6;
                }
                double l_bonus = (PetForm.GetPetSkillCoin() + HeroForm.instance.m_AddCoinServerBuff);
                string l_getStr = ACValue.instance.SetString(l_BossMoney * (1 + (l_bonus/100)));
            
                SprayCGValue.instance.SetCoin((int)l_quantity,l_BossMoney * (1 + (l_bonus/100)),GetBakemonoPosition());
                FloatTextPanel.FloatShow(l_getStr,20,1,new Vector3(0,200,0),3f,2f);
            }
            else if (l_rewardtype > 7685 && l_rewardtype <= 9999) {
                // The panel amount is fifty times the boss money with the same percentage bonus.
                // With m_BossMoney 2 and bonus 10, that is 2 × 50 × 1.1 = 110.
                PxTapGameControl.instance.m_RewardPanelUI.OpenUI("coin", PxTapGameControl.instance.m_BossMoney * 50d * (1+((PetForm.GetPetSkillCoin() + HeroForm.instance.m_AddCoinServerBuff)/100d)));
            }
        }
        else if (l_result > m_addSkill + m_addCoin && l_result <= m_addSkill + m_addCoin + m_addGem) {
            PxTapGameControl.instance.m_RewardPanelUI.OpenUI("gem", 0);
        }
    }

    private Vector3 GetBakemonoPosition(){
        var l_vec = m_Bakemono.transform.position;
        // x and y are divided by the camera's orthographic size and z is kept. At size 5, (2.5,
        // -1) becomes (0.5, -0.2).
        l_vec.x = l_vec.x / PxTapGameControl.instance.m_SheepCamera.orthographicSize;
        l_vec.y = l_vec.y / PxTapGameControl.instance.m_SheepCamera.orthographicSize;
        return l_vec; 
    }

    private void OnDrawGizmos() {
    }
}
