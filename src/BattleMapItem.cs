/*
 * Builds a battle map from static data held by HeroForm and SoulEquipmentForm. OpenMap first sets
 * the tree and fence sprites from resource folders named by strings. It then creates each
 * equipment piece at its stored x and y, and places each soul item on a point of the sheep move
 * path. The created objects are stored back into the arrays of those forms. CloseMap destroys this
 * map object, so it can only be opened once.
 */
using UnityEngine;

public class BattleMapItem : MonoBehaviour {
    public SpriteRenderer[] m_Tree;

    public SpriteRenderer[] m_FenceQ1;
    public SpriteRenderer[] m_FenceQ2;

    public SpriteRenderer[] m_FenceQ4;
    public SpriteRenderer[] m_FenceQ5;
    public SpriteRenderer[] m_FenceQ6;
    public SpriteRenderer[] m_FenceQ7;
    public SpriteRenderer[] m_FenceQ8;
    public SpriteRenderer[] m_FenceQ9;
    public SpriteRenderer[] m_FenceQ10;

	public void OpenMap () {
        ResetTree(HeroForm.m_EM3xx);
        ResetFence(HeroForm.m_EM4xx);

        // Loops m_EMCount times, so m_EMAxx, m_EMAxX, m_EMAxY and m_EMObj must each hold at least
        // that many entries.
        for (var i = 0; i < HeroForm.m_EMCount; i++){
            EMCreate(HeroForm.m_EMAxx[i].ToString(), HeroForm.m_EMAxX[i].ToString(), HeroForm.m_EMAxY[i].ToString(), i);
        }

        for(var j = 0; j < SoulEquipmentForm.m_SolEmMapCount; j++){
            SolEMCreate(SoulEquipmentForm.m_SolEMAxx[j].ToString(), j);
        }

        gameObject.SetActive(true);
    }

    public void CloseMap() {
        Destroy(gameObject);
    }

    /// <summary>
    /// Each fence group loads the sprite of the same name from the folder named by _WPNumber. If a
    /// sprite is not found, that group gets a null sprite.
    /// </summary>
    public void ResetFence(string _WPNumber){
        foreach(SpriteRenderer i in m_FenceQ1)
        {
            i.sprite = Resources.Load<Sprite>("Parfeb/Item/" + _WPNumber + "/q1");
        }
        foreach (SpriteRenderer i in m_FenceQ2)
        {
            i.sprite = Resources.Load<Sprite>("Parfeb/Item/" + _WPNumber + "/q2");
        }
        foreach (SpriteRenderer i in m_FenceQ4)
        {
            i.sprite = Resources.Load<Sprite>("Parfeb/Item/" + _WPNumber + "/q4");
        }
        foreach (SpriteRenderer i in m_FenceQ5)
        {
            i.sprite = Resources.Load<Sprite>("Parfeb/Item/" + _WPNumber + "/q5");
        }
        foreach (SpriteRenderer i in m_FenceQ6)
        {
            i.sprite = Resources.Load<Sprite>("Parfeb/Item/" + _WPNumber + "/q6");
        }
        foreach (SpriteRenderer i in m_FenceQ7)
        {
            i.sprite = Resources.Load<Sprite>("Parfeb/Item/" + _WPNumber + "/q7");
        }
        foreach (SpriteRenderer i in m_FenceQ8)
        {
            i.sprite = Resources.Load<Sprite>("Parfeb/Item/" + _WPNumber + "/q8");
        }
        foreach (SpriteRenderer i in m_FenceQ9)
        {
            i.sprite = Resources.Load<Sprite>("Parfeb/Item/" + _WPNumber + "/q9");
        }
        foreach (SpriteRenderer i in m_FenceQ10)
        {
            i.sprite = Resources.Load<Sprite>("Parfeb/Item/" + _WPNumber + "/q10");
        }
    }

    /// <summary>
    /// Trees always come from the 300 folder, and _WPNumber names the sprite inside it.
    /// </summary>
    public void ResetTree(string _WPNumber){
        foreach (SpriteRenderer i in m_Tree)
        {
            i.sprite = Resources.Load<Sprite>("Parfeb/Item/300/" + _WPNumber);
        }
    }

    public void EMCreate(string _WPNumber, string _x, string _y, int _idx){
        // The stored coordinates are turned into strings and then parsed back into floats. z is
        // fixed at 1.
        Vector3 _pos = new Vector3(float.Parse(_x), float.Parse(_y), 1);
        HeroForm.m_EMObj[_idx] = Instantiate(Resources.Load<EquipmentMapEdit>("Parfeb/Item/" + _WPNumber), _pos, Quaternion.identity);
    }

    public void SolEMCreate(string _SOLName, int _idx){
        // Only the first six characters name the prefab, so a name shorter than six characters
        // throws ArgumentOutOfRangeException.
        SoulEquipmentForm.m_SolEMObj[_idx] = Instantiate(Resources.Load<SoulEquipmentMapEdit>("Parfeb/SolItem/" + _SOLName.Substring(0,6)), Vector3.one, Quaternion.identity);
        // The index wraps around the path. With a SheepMoveLength of 4, index 5 goes to point 1,
        // so items beyond the path length share points.
        SoulEquipmentForm.m_SolEMObj[_idx].transform.position = MovePath.GetSheepMovePoint(_idx % MovePath.SheepMoveLength);
        SoulEquipmentForm.m_SolEMObj[_idx].transform.localScale = new Vector3(0.7f,0.7f,0.7f);
        SoulEquipmentForm.m_SolEMObj[_idx].OpenSheep();
    }
}
