/*
 * Holds the soul equipment table and the player's owned soul equipment with their summed stats.
 * Awake sets the static instance and loads the config JSON into m_SolEmData and the ASP, WSP and
 * LSP lists. CheckInitSolEm needs that to have run; it rebuilds m_SolEmHave from
 * GameServer.ItemList through AddSolEm and totals it with SetSolEmAby. Later AddSolEm calls add
 * copies, mark names as new and retotal at once.
 */
using UnityEngine; 
using System.Collections;
using SimpleJSON;

using ZallaDexLogin;
using GameSecurity;
using System;

using System.Security.Cryptography;
using System.Xml.Serialization;

using BestHTTP;
using TextLocalization;
using ACT;
using DarkTonic.MasterAudio;
public class SoulEquipmentForm : MonoBehaviour {

    public static SoulEquipmentForm instance;
    /// <summary>
    /// Config rows; column 1 holds the name that GetSolEmData matches.
    /// </summary>
    public string [,] m_SolEmData;
    /// <summary>
    /// Owned rows: column 0 name, 1 copy count, 2 config column 2, 3–8 stats scaled by count, 9 the
    /// row's own index.
    /// </summary>
    public string [,] m_SolEmHave;

    public string[] m_SolEmASP;
    public string[] m_SolEmWSP;
    public string[] m_SolEmLSP;

    /// <summary>
    /// Filled rows sit at the front of m_SolEmHave, and new rows go at this index.
    /// </summary>
    public int m_SolEmCount;

    public GameSecurity.safeFloat m_SolEmAllDamage = 0f;
    public GameSecurity.safeFloat m_SolEmTouchDamage = 0f;
    public GameSecurity.safeFloat m_SolEmCrityDamage = 0f;
    public GameSecurity.safeFloat m_SolEmCrity = 0f;
    public GameSecurity.safeFloat m_SolEmaddCoin = 0f;
    public GameSecurity.safeFloat m_SolEmMoneyCoin = 0f;
    /// <summary>
    /// Each name gained outside init, once; SoulEquipmentItem shows its new mark for names in this
    /// list.
    /// </summary>
    public ArrayList m_NewSolEmItem = new ArrayList(0);
    public ArrayList m_DailyNewEranSolEmItem = new ArrayList(0);

    public static SoulEquipmentMapEdit[] m_SolEMObj;

    public static ArrayList m_SolEMAxx = new ArrayList();

    public static int m_SolEmMapMaxCount = 0;
    public static int m_SolEmMapCount = 0;

	void Awake () {
        instance = this;
        LoadJSON();
	}
	
    void LoadJSON()
    {
        // Row width comes from the first row, so every row needs at least that many entries.
        JSONClass _Json = (JSONClass)JSONNode.Parse(((TextAsset)Resources.Load("Config/SoulEquipmentForm")).text);
        m_SolEmData = new string[_Json["SOLEquipmentData"].Count, _Json["SOLEquipmentData"][0].Count];
        for (int a = 0; a < _Json["SOLEquipmentData"].Count; a++)
        {
            for (int b = 0; b < _Json["SOLEquipmentData"][0].Count; b++)
            {
                m_SolEmData[a, b] = (string)_Json["SOLEquipmentData"][a][b];
            }
        }

        m_SolEmASP = new string[_Json["ASP"].Count];
        for (int b = 0; b < m_SolEmASP.Length; b++)
        {
            m_SolEmASP[b] = (string)_Json["ASP"][b];
        }

        m_SolEmWSP = new string[_Json["WSP"].Count];
        for (int b = 0; b < m_SolEmWSP.Length; b++)
        {
            m_SolEmWSP[b] = (string)_Json["WSP"][b];
        }

        m_SolEmLSP = new string[_Json["LSP"].Count];
        for (int b = 0; b < m_SolEmLSP.Length; b++)
        {
            m_SolEmLSP[b] = (string)_Json["LSP"][b];
        }
        // Same row count as the config, so at most one owned row per config entry, plus one column
        // for the index in column 9.
        m_SolEmHave = new string[_Json["SOLEquipmentData"].Count, _Json["SOLEquipmentData"][0].Count + 1];

    }
    public enum SolSheepType
    { 
        ASP,
        WSP,
        LSP
    }
    /// <summary>
    /// Linear search; returns null when no row matches.
    /// </summary>
    public static string GetSolEmData(string i_SolEmName, int i_Content)
    {
        int _Number = -1;

        for (int i = 0; i < instance.m_SolEmData.GetLength(0); i++)
        {
            if (instance.m_SolEmData[i, 1] == i_SolEmName)
            {
                _Number = i;
                break;
            }
        }
        //-1 為找不到...
        if (_Number == -1)
        {
            return null;
        }
        return instance.m_SolEmData[_Number, i_Content];
    }

    /// <summary>
    /// Searches column 0, where rows cleared to null never match.
    /// </summary>
    public static string GetSolEmHave(string i_SolEmName, int i_Content)
    {
        int _Number = -1;

        for (int i = 0; i < instance.m_SolEmHave.GetLength(0); i++)
        {
            if (instance.m_SolEmHave[i, 0] == i_SolEmName)
            {
                _Number = i;
                break;
            }
        }
        //-1 為找不到...
        if (_Number == -1)
        {
            return null;
        }
        return instance.m_SolEmHave[_Number, i_Content];
    }

    public static string GetSolEmHave(int i_SolEmNumber, int i_Content)
    {
        return instance.m_SolEmHave[i_SolEmNumber, i_Content];
    }


    public static string GetSolType(SolSheepType i_Type,int i_Number)
    {
        switch (i_Type)
        { 
            case SolSheepType.ASP:
                return instance.m_SolEmASP[i_Number];
            case SolSheepType.WSP:
                return instance.m_SolEmWSP[i_Number];
            case SolSheepType.LSP:
                return instance.m_SolEmLSP[i_Number];
            default:
                return null;
        }
    }

    public static void CheckInitSolEm()
    {
        // The step is the SheepMaxCount entry, or 2 without one; each call after the first adds a
        // step, so with no entry calls give 2, 4, 6, and a first value that fails to parse leaves
        // 0.
        if (TextLocalization.Language.text("SheepMaxCount") != "SheepMaxCount")
        {
            if (m_SolEmMapMaxCount > 0)
            {
                m_SolEmMapMaxCount += int.Parse(TextLocalization.Language.text("SheepMaxCount"));
            }
            else
            {
                int.TryParse(TextLocalization.Language.text("SheepMaxCount"), out m_SolEmMapMaxCount);
            }
        }
        else
        {
            if (m_SolEmMapMaxCount > 0)
            {
                m_SolEmMapMaxCount += 2;
            }
            else
            {
                m_SolEmMapMaxCount = 2;
            }
        }

        // Drops m_SolEMAxx entries past the limit and lowers the count to match.
        if (m_SolEmMapCount > m_SolEmMapMaxCount)
        {
            m_SolEMAxx.RemoveRange(m_SolEmMapMaxCount, (m_SolEmMapCount - m_SolEmMapMaxCount));
            m_SolEmMapCount = m_SolEmMapMaxCount;
        }
        // Reallocated empty at the new limit on every call.
        m_SolEMObj = new SoulEquipmentMapEdit[m_SolEmMapMaxCount];

        //初始化
        instance.m_SolEmCount = 0;
        // The owned rows of an earlier call go too, so each item is added once as a new row.
        Array.Clear(instance.m_SolEmHave, 0, instance.m_SolEmHave.Length);
        for (int l = 0; l < GameServer.ItemList.Count; l++)
        { 
            //魂裝!!
            if (GameServer.ItemList.getKeyAt(l).IndexOf("SOL") > -1)
            {
                // i_isInit skips the new-item lists and the per-item retotal; SetSolEmAby runs
                // once after the loop.
                AddSolEm(GameServer.ItemList.getKeyAt(l), GameServer.ItemList[l].AsInt, true);
            }
        }
        SetSolEmAby();
    }
    /// <summary>
    /// Resets the six totals, then adds columns 3–8 of rows 0 to m_SolEmCount - 1, parsing the
    /// stored strings back to float.
    /// </summary>
    public static void SetSolEmAby()
    {
        instance.m_SolEmAllDamage = 0;
        instance.m_SolEmTouchDamage = 0;
        instance.m_SolEmCrityDamage = 0;
        instance.m_SolEmCrity = 0;
        instance.m_SolEmaddCoin = 0;
        instance.m_SolEmMoneyCoin = 0;
        for (int i = 0; i < instance.m_SolEmCount; i++)
        {
            instance.m_SolEmAllDamage += float.Parse(SoulEquipmentForm.GetSolEmHave(i, 3));
            instance.m_SolEmTouchDamage += float.Parse(SoulEquipmentForm.GetSolEmHave(i, 4));
            instance.m_SolEmCrityDamage += float.Parse(SoulEquipmentForm.GetSolEmHave(i, 5));
            instance.m_SolEmCrity += float.Parse(SoulEquipmentForm.GetSolEmHave(i, 6));
            instance.m_SolEmaddCoin += float.Parse(SoulEquipmentForm.GetSolEmHave(i, 7));
            instance.m_SolEmMoneyCoin += float.Parse(SoulEquipmentForm.GetSolEmHave(i, 8));
        }
    }
    /// <summary>
    /// 增加魂裝...
    /// </summary>
    public static void AddSolEm(string i_Name, int i_Amount = 1, bool i_isInit = false)
    {

        // Outside init, the name joins both new-item lists once each.
        if (!i_isInit)
        {
            if (!instance.m_NewSolEmItem.Contains(i_Name))
            {
                instance.m_NewSolEmItem.Add(i_Name);
            }
            if (!instance.m_DailyNewEranSolEmItem.Contains(i_Name))
            {
                instance.m_DailyNewEranSolEmItem.Add(i_Name);
            }
        }

        // An owned name gets its count raised; otherwise a new row is appended at m_SolEmCount.
        if (GetSolEmHave(i_Name, 0) != null)
        { 
            //位置索引..
            int _Number = int.Parse(GetSolEmHave(i_Name,9));

            //換算...
            instance.m_SolEmHave[_Number, 1] = (int.Parse(instance.m_SolEmHave[_Number, 1])+i_Amount).ToString();
            // Stats scale by 1 + 10% per copy beyond the first, always from the config base rather
            // than the previous values: 3 copies give 1.2 × base.
            float _AmountBuff = 1 + ((float.Parse(instance.m_SolEmHave[_Number, 1]) - 1) * 10 / 100);

            instance.m_SolEmHave[_Number, 3] = (float.Parse(GetSolEmData(i_Name,3)) * _AmountBuff).ToString();    
            instance.m_SolEmHave[_Number, 4] = (float.Parse(GetSolEmData(i_Name,4)) * _AmountBuff).ToString();    
            instance.m_SolEmHave[_Number, 5] = (float.Parse(GetSolEmData(i_Name,5)) * _AmountBuff).ToString();
            instance.m_SolEmHave[_Number, 6] = (float.Parse(GetSolEmData(i_Name,6)) * _AmountBuff).ToString();
            instance.m_SolEmHave[_Number, 7] = (float.Parse(GetSolEmData(i_Name,7)) * _AmountBuff).ToString();
            instance.m_SolEmHave[_Number, 8] = (float.Parse(GetSolEmData(i_Name,8)) * _AmountBuff).ToString();  
        }
        else
        {
            instance.m_SolEmHave[instance.m_SolEmCount, 0] = i_Name;
            instance.m_SolEmHave[instance.m_SolEmCount, 1] = i_Amount.ToString();   
            instance.m_SolEmHave[instance.m_SolEmCount, 2] = GetSolEmData(i_Name, 2); 

            float _AmountBuff = 1 + ((i_Amount-1f) * 10 / 100);
            instance.m_SolEmHave[instance.m_SolEmCount, 3] = (float.Parse(GetSolEmData(i_Name, 3)) * _AmountBuff).ToString();
            instance.m_SolEmHave[instance.m_SolEmCount, 4] = (float.Parse(GetSolEmData(i_Name, 4)) * _AmountBuff).ToString(); 
            instance.m_SolEmHave[instance.m_SolEmCount, 5] = (float.Parse(GetSolEmData(i_Name, 5)) * _AmountBuff).ToString();
            instance.m_SolEmHave[instance.m_SolEmCount, 6] = (float.Parse(GetSolEmData(i_Name, 6)) * _AmountBuff).ToString();
            instance.m_SolEmHave[instance.m_SolEmCount, 7] = (float.Parse(GetSolEmData(i_Name, 7)) * _AmountBuff).ToString();
            instance.m_SolEmHave[instance.m_SolEmCount, 8] = (float.Parse(GetSolEmData(i_Name, 8)) * _AmountBuff).ToString();

            // Column 9 stores this row's index, so later additions can find the row by name and
            // update it in place.
            instance.m_SolEmHave[instance.m_SolEmCount, 9] = instance.m_SolEmCount.ToString();
    
            instance.m_SolEmCount++;
        }

        // During init, CheckInitSolEm computes the totals once instead.
        if (!i_isInit)
            SetSolEmAby();

    }

    /// <summary>
    /// These getters return the totals from the last SetSolEmAby call.
    /// </summary>
    public static GameSecurity.safeFloat GetAllDamage()
    {
        return instance.m_SolEmAllDamage;
    }

    public static GameSecurity.safeFloat GetTouchDamage()
    {
        return instance.m_SolEmTouchDamage;
    }

    public static GameSecurity.safeFloat GetCrity()
    {
        return instance.m_SolEmCrity;
    }

    public static GameSecurity.safeFloat GetCrityDamage()
    {
        return instance.m_SolEmCrityDamage;
    }

    public static GameSecurity.safeFloat GetAddCoin()
    {
        return instance.m_SolEmaddCoin;
    }

    public static GameSecurity.safeFloat GetMoneyCoin()
    {
        return instance.m_SolEmMoneyCoin;
    }
}
