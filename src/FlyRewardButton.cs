/*
 * Forwards clicks to the linked FlyReward unless m_isEditEM is set.
 */
using UnityEngine;

public class FlyRewardButton : MonoBehaviour {
    public FlyReward m_Reward;
    private void OnMouseDown() {
        if (PxTapGameControl.instance.m_isEditEM){return;}
        m_Reward.OnOpenReward();
    }
}
