/*
 * Each time the object is enabled, shows the Achieve entry keyed by achieve in this object's
 * UILabel, or "0" when that entry is null.
 */
using UnityEngine;

public class AchieveLabel : MonoBehaviour 
{
    public string achieve;
    UILabel label;
    void Awake()
    {
        // Awake runs before the first OnEnable, so label is set before it is used.
        label = gameObject.GetComponent<UILabel>();
    }
    void OnEnable() 
    {
        if (ZallaDexLogin.GameServer.Achieve[achieve] == null)
        {
            label.text = "0";
        }
        else
        {
            label.text = (string)ZallaDexLogin.GameServer.Achieve[achieve];
        }
        Debug.Log("label.text = 這裡有紀錄 台型 = " + (string)ZallaDexLogin.GameServer.Achieve[achieve]);
    }
}
