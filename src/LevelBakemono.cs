/*
 * Builds per-level pools of monster prefabs from the Config/BakemonoList JSON and spawns the pool
 * for the current level. Init must run first: it parses the config, may append limited-time prefab
 * names to every band, loads ten prefab bands (00 to 90) as references, and instantiates the daily
 * bosses and the fixed SP112 boss as children of this object. BakemonoInit then replaces
 * m_BakemonoList with fresh instances of one band. SetBakemono picks a random instance from that
 * list, and Logout destroys those instances, so all three of these calls work on m_BakemonoList.
 */
using UnityEngine;
using System;

public class LevelBakemono : MonoBehaviour {

    /// <summary>
    /// These are live, initialized instances rather than prefabs: Init fills the array with one
    /// copy per DailyBossData entry, each a child of this object.
    /// </summary>
    public Bakemono[] m_DailyBoss;
    public Bakemono m_MoneyBoss;

    /// <summary>
    /// Prefab references for band 00. Rows 0 to 9 of BakemonoList fill bands 00 through 90 in
    /// order, and Init overwrites anything assigned in the inspector.
    /// </summary>
    public Bakemono[] m_bakemono_00;
    public Bakemono[] m_bakemono_10;
    public Bakemono[] m_bakemono_20;
    public Bakemono[] m_bakemono_30;
    public Bakemono[] m_bakemono_40;
    public Bakemono[] m_bakemono_50;
    public Bakemono[] m_bakemono_60;
    public Bakemono[] m_bakemono_70;
    public Bakemono[] m_bakemono_80;
    public Bakemono[] m_bakemono_90;
    /// <summary>
    /// Holds the live instances of the band chosen by the last BakemonoInit. Its Length is read
    /// before anything is assigned to it, so it must be non-null when BakemonoInit or Logout first
    /// runs.
    /// </summary>
    public Bakemono[] m_BakemonoList;
    private int m_count;
    public void Init()
    {
        // The resource must exist, or the .text access throws. The parsed object is read for
        // BakemonoList, an array whose rows 0 to 9 are arrays of prefab names, and for
        // DailyBossData, an array of prefab names.
        SimpleJSON.JSONClass _config = (SimpleJSON.JSONClass)SimpleJSON.JSONNode.Parse((Resources.Load("Config/BakemonoList") as TextAsset).text);

        // Each comma-separated value is a prefab name appended to every band while the event runs.
        // The split and both date conversions run before the presence check; a start or end entry
        // that is missing (no event configured) or not a date reads as DateTime.MinValue, so the
        // event is skipped.
        string[] _addNames = TextLocalization.Language.text("LevelAddNumber").Split(','); //檔案中的地圖編號
        DateTime _start, _end;
        DateTime.TryParse(TextLocalization.Language.text("LevelAddStart"), out _start); //檔案中的開始時間
        DateTime.TryParse(TextLocalization.Language.text("LevelAddEnd"), out _end); //檔案中的結束時間
        // The lookup result is compared with the key string itself, and a result equal to the key
        // is treated as no event configured.
        if (TextLocalization.Language.text("LevelAddNumber")!= "LevelAddNumber")     //檔案中可以找到番號
        {
            // The event applies only while server time is strictly after the start and strictly
            // before the end, so at either boundary nothing is added.
            if (_addNames.Length > 0 && _start < ZallaDexLogin.GameServer.ServerTime && _end > ZallaDexLogin.GameServer.ServerTime)
            {
                for (int i = 0; i < _addNames.Length; i++)
                {
                    // Every row of BakemonoList receives the names, including any rows past the
                    // ten bands, so each band grows by the number of names; with two names, a band
                    // of 5 prefabs becomes 7.
                    for (int j = 0; j < _config["BakemonoList"].Count; j++)
                    {
                        _config["BakemonoList"][j][_config["BakemonoList"][j].Count + i] = _addNames[i];
                    }
                }
            }
        }

        this.m_bakemono_00 = new Bakemono[_config["BakemonoList"][0].Count];
        this.m_bakemono_10 = new Bakemono[_config["BakemonoList"][1].Count];
        this.m_bakemono_20 = new Bakemono[_config["BakemonoList"][2].Count];
        this.m_bakemono_30 = new Bakemono[_config["BakemonoList"][3].Count];
        this.m_bakemono_40 = new Bakemono[_config["BakemonoList"][4].Count];
        this.m_bakemono_50 = new Bakemono[_config["BakemonoList"][5].Count];
        this.m_bakemono_60 = new Bakemono[_config["BakemonoList"][6].Count];
        this.m_bakemono_70 = new Bakemono[_config["BakemonoList"][7].Count];
        this.m_bakemono_80 = new Bakemono[_config["BakemonoList"][8].Count];
        this.m_bakemono_90 = new Bakemono[_config["BakemonoList"][9].Count];
        // Sized from DailyBossData; unlike the bands, these slots hold instances created below.
        this.m_DailyBoss = new Bakemono[_config["DailyBossData"].Count];

        // These are prefab references only and are not instantiated here. An unknown name leaves a
        // null slot that fails later, when BakemonoInit instantiates it.
        for (int j = 0; j < this.m_bakemono_00.Length; j++)
        {
            this.m_bakemono_00[j] = Resources.Load<Bakemono>
                ("Parfeb/Sheep/" + _config["BakemonoList"][0][j]);
        }
        for (int k = 0; k < this.m_bakemono_10.Length; k++)
        {
            this.m_bakemono_10[k] = Resources.Load<Bakemono>
                ("Parfeb/Sheep/" + _config["BakemonoList"][1][k]);
        }
        for (int l = 0; l < this.m_bakemono_20.Length; l++)
        {
            this.m_bakemono_20[l] = Resources.Load<Bakemono>
                ("Parfeb/Sheep/" + _config["BakemonoList"][2][l]);
        }
        for (int m = 0; m < this.m_bakemono_30.Length; m++)
        {
            
            this.m_bakemono_30[m] = Resources.Load<Bakemono>
                ("Parfeb/Sheep/" + _config["BakemonoList"][3][m]);
            
        }
        for (int n = 0; n < this.m_bakemono_40.Length; n++)
        {
            this.m_bakemono_40[n] = Resources.Load<Bakemono>
                ("Parfeb/Sheep/" + _config["BakemonoList"][4][n]);
        }
        for (int j1 = 0; j1 < this.m_bakemono_50.Length; j1++)
        {
            this.m_bakemono_50[j1] = Resources.Load<Bakemono>
                ("Parfeb/Sheep/" + _config["BakemonoList"][5][j1]);
        }
        for (int k1 = 0; k1 < this.m_bakemono_60.Length; k1++)
        {
            this.m_bakemono_60[k1] = Resources.Load<Bakemono>
                ("Parfeb/Sheep/" + _config["BakemonoList"][6][k1]);
        }
        for (int l1 = 0; l1 < this.m_bakemono_70.Length; l1++)
        {
            this.m_bakemono_70[l1] = Resources.Load<Bakemono>
                ("Parfeb/Sheep/" + _config["BakemonoList"][7][l1]);
        }
        for (int m1 = 0; m1 < this.m_bakemono_80.Length; m1++)
        {
            this.m_bakemono_80[m1] = Resources.Load<Bakemono>
                ("Parfeb/Sheep/" + _config["BakemonoList"][8][m1]);
        }
        for (int n1 = 0; n1 < this.m_bakemono_90.Length; n1++)
        {
            this.m_bakemono_90[n1] = Resources.Load<Bakemono>
                ("Parfeb/Sheep/" + _config["BakemonoList"][9][n1]);
        }
        for (int o = 0; o < this.m_DailyBoss.Length; o++)
        {
            // Each daily boss is instantiated at the origin under this object and initialized at
            // once, so every call to Init adds another set of boss instances.
            this.m_DailyBoss[o] = Instantiate(Resources.Load<Bakemono>
                ("Parfeb/Sheep/" + _config["DailyBossData"][o]), Vector3.zero, Quaternion.identity,
                base.gameObject.transform);
            this.m_DailyBoss[o].Init();
        }
        // The SP112 prefab name is fixed in code rather than read from the config.
        m_MoneyBoss = Instantiate(Resources.Load<Bakemono>
                ("Parfeb/Sheep/SP112"), Vector3.zero, Quaternion.identity,
                base.gameObject.transform);
        m_MoneyBoss.Init();
            //初始化小怪資料
    }

    public void BakemonoInit(int i_level,int i_Type)
    {
        // Clears the previous band's instances before building the next band. Entries already
        // destroyed by Logout compare equal to null through Unity's overloaded == and are skipped.
        for (int j = 0; j < m_BakemonoList.Length; j++)
        {
            if (m_BakemonoList[j] != null)
            {
                Destroy(m_BakemonoList[j].gameObject);
            }
        }
        // Levels 0 to 8 pick bands 00 to 80, and every other value, including 9 and above or a
        // negative number, falls to band 90. For example, i_level 4 spawns m_bakemono_40 and
        // i_level 15 spawns m_bakemono_90.
        switch (i_level)
        {
            case 0:
                m_BakemonoList = new Bakemono[this.m_bakemono_00.Length];
                for (int k = 0; k < this.m_bakemono_00.Length; k++)
                {
                    // Every prefab in the band is instantiated once, at the origin under this
                    // object, and then initialized.
                    this.m_BakemonoList[k] = Instantiate(this.m_bakemono_00[k], Vector3.zero, Quaternion.identity,
                        base.gameObject.transform);
                    this.m_BakemonoList[k].Init();
                }
                break;
            case 1:
                m_BakemonoList = new Bakemono[this.m_bakemono_10.Length];
                for (int k = 0; k < this.m_bakemono_10.Length; k++)
                {
                    this.m_BakemonoList[k] = Instantiate(this.m_bakemono_10[k], Vector3.zero, Quaternion.identity,
                        base.gameObject.transform);
                    this.m_BakemonoList[k].Init();
                }
                break;
            case 2:
                m_BakemonoList = new Bakemono[this.m_bakemono_20.Length];
                for (int k = 0; k < this.m_bakemono_20.Length; k++)
                {
                    this.m_BakemonoList[k] = Instantiate(this.m_bakemono_20[k], Vector3.zero, Quaternion.identity,
                        base.gameObject.transform);
                    this.m_BakemonoList[k].Init();
                }
                break;
            case 3:
                m_BakemonoList = new Bakemono[this.m_bakemono_30.Length];
                for (int k = 0; k < this.m_bakemono_30.Length; k++)
                {
                    this.m_BakemonoList[k] = Instantiate(this.m_bakemono_30[k], Vector3.zero, Quaternion.identity,
                        base.gameObject.transform);
                    this.m_BakemonoList[k].Init();
                }
                break;
            case 4:
                m_BakemonoList = new Bakemono[this.m_bakemono_40.Length];
                for (int k = 0; k < this.m_bakemono_40.Length; k++)
                {
                    this.m_BakemonoList[k] = Instantiate(this.m_bakemono_40[k], Vector3.zero, Quaternion.identity,
                        base.gameObject.transform);
                    this.m_BakemonoList[k].Init();
                }
                break;
            case 5:
                m_BakemonoList = new Bakemono[this.m_bakemono_50.Length];
                for (int k = 0; k < this.m_bakemono_50.Length; k++)
                {
                    this.m_BakemonoList[k] = Instantiate(this.m_bakemono_50[k], Vector3.zero, Quaternion.identity,
                        base.gameObject.transform);
                    this.m_BakemonoList[k].Init();
                }
                break;
            case 6:
                m_BakemonoList = new Bakemono[this.m_bakemono_60.Length];
                for (int k = 0; k < this.m_bakemono_60.Length; k++)
                {
                    this.m_BakemonoList[k] = Instantiate(this.m_bakemono_60[k], Vector3.zero, Quaternion.identity,
                        base.gameObject.transform);
                    this.m_BakemonoList[k].Init();
                }
                break;
            case 7:
                m_BakemonoList = new Bakemono[this.m_bakemono_70.Length];
                for (int k = 0; k < this.m_bakemono_70.Length; k++)
                {
                    this.m_BakemonoList[k] = Instantiate(this.m_bakemono_70[k], Vector3.zero, Quaternion.identity,
                        base.gameObject.transform);
                    this.m_BakemonoList[k].Init();
                }
                break;
            case 8:
                m_BakemonoList = new Bakemono[this.m_bakemono_80.Length];
                for (int k = 0; k < this.m_bakemono_80.Length; k++)
                {
                    this.m_BakemonoList[k] = Instantiate(this.m_bakemono_80[k], Vector3.zero, Quaternion.identity,
                        base.gameObject.transform);
                    this.m_BakemonoList[k].Init();
                }
                break;
            default:
                m_BakemonoList = new Bakemono[this.m_bakemono_90.Length];
                for(int k = 0;k< this.m_bakemono_90.Length; k++)
                {
                    this.m_BakemonoList[k] = Instantiate(this.m_bakemono_90[k], Vector3.zero, Quaternion.identity,
                        base.gameObject.transform);
                    this.m_BakemonoList[k].Init();
                }
                break;
        }
        //小怪元件產生
    }
    public Bakemono SetBakemono()
    {
        // The int overload of Random.Range excludes its upper bound, so each instance is equally
        // likely; with 4 entries the index is 0 to 3. The list must be non-empty, and the caller
        // receives the shared instance itself.
        return m_BakemonoList[UnityEngine.Random.Range(0, m_BakemonoList.Length)];
    }
    //設置小怪等級腳色

    public void Logout()
    {
        // Destroys only the band instances, leaving the daily bosses and the SP112 boss in place.
        // The array keeps its references, which then compare equal to null, so a later
        // BakemonoInit skips them.
        for (int i = 0; i < m_BakemonoList.Length; i++)
        {
            if (m_BakemonoList[i] != null)
            {
                Destroy(m_BakemonoList[i].gameObject);
            }
        }
    }
}
