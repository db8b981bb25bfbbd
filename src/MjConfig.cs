/*
 * Holds global mahjong settings as a lazily built singleton: a table of AI values per stage, a
 * title-to-background lookup, and per-stage cheat rules read from the Resources JSON asset
 * Config/mjCheat. The first read of Instance runs the private constructor, which loads the JSON
 * and the defaults. It then lets a comma-separated localized "aiCfg" string override the AI table.
 * GetAI and getCheatByStage read that shared state and clamp out-of-range stages, while PointValue
 * is static and needs no instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SimpleJSON;
using UnityEngine;
/***
 * This Config Class is global, and you can read Cheat Config.
 */
public class MjConfig
{
    /// <summary>
    /// Created on the first read of Instance and kept for the rest of the run; nothing resets it.
    /// </summary>
    private static MjConfig _instance = null;

    /// <summary>
    /// Twenty default values indexed by stage, read by GetAI; Instance may overwrite some or all of
    /// them from localized text.
    /// </summary>
    int[] aiCfg;
    /// <summary>
    /// Root object of the cheat JSON, keyed by stage names such as "st03"; each value is an array
    /// of entries, each holding a chance and a cheat array.
    /// </summary>
    JSONClass cheatCfg;

    /// <summary>
    /// Maps each listed title key to one of three background keys; reading an unlisted key with the
    /// indexer throws KeyNotFoundException.
    /// </summary>
    public Dictionary<string, string> titleBack;
    private MjConfig()
    {
        aiCfg = new int[] { 2, 2, 4, 4, 6, 6, 10, 10, 12, 12, 14, 22, 26, 28, 30, 15, 23, 27, 29, 31 };
        titleBack = new Dictionary<string, string>();
        // Dictionary.Add throws on a duplicate key, so each key must appear only once or the
        // constructor, and with it Instance, fails.
        titleBack.Add("TLE00000", "TLECMN00");
        titleBack.Add("TLE00001", "TLECMN00");
        titleBack.Add("TLE00002", "TLECMN00");
        titleBack.Add("TLE00003", "TLECMN00");
        titleBack.Add("TLE00004", "TLECMN00");
        titleBack.Add("TLE00005", "TLECMN00");
        titleBack.Add("TLE00006", "TLECMN01");
        titleBack.Add("TLE00007", "TLECMN01");
        titleBack.Add("TLE00008", "TLECMN01");
        titleBack.Add("TLE00009", "TLECMN01");
        titleBack.Add("TLE00010", "TLECMN01");
        titleBack.Add("TLE00011", "TLECMN01");
        titleBack.Add("TLE00012", "TLECMN02");
        titleBack.Add("TLE00013", "TLECMN02");
        titleBack.Add("TLE00014", "TLECMN02");
        titleBack.Add("TLE00015", "TLECMN02");

        titleBack.Add("TLC00000", "TLECMN00");
        titleBack.Add("TLC00001", "TLECMN00");
        titleBack.Add("TLC00002", "TLECMN00");
        titleBack.Add("TLC00003", "TLECMN00");
        titleBack.Add("TLC00004", "TLECMN00");
        titleBack.Add("TLC00005", "TLECMN01");
        titleBack.Add("TLC00006", "TLECMN01");
        titleBack.Add("TLC00007", "TLECMN01");
        titleBack.Add("TLC00008", "TLECMN01");
        titleBack.Add("TLC00009", "TLECMN02");
        titleBack.Add("TLC00010", "TLECMN02");

        titleBack.Add("TLG00000", "TLECMN01");
        titleBack.Add("TLG00001", "TLECMN02");

        titleBack.Add("TLJ00026", "TLECMN00");
        titleBack.Add("TLJ00027", "TLECMN01");
        titleBack.Add("TLJ00028", "TLECMN02");
        titleBack.Add("TLJ00037", "TLECMN00");
        titleBack.Add("TLJ00038", "TLECMN00");

        titleBack.Add("TLJ00039", "TLECMN00");
        titleBack.Add("TLJ00040", "TLECMN00");

        titleBack.Add("TLJ00041", "TLECMN01");
        titleBack.Add("TLJ00042", "TLECMN01");
        titleBack.Add("TLJ00043", "TLECMN01");

        titleBack.Add("TLJ00044", "TLECMN02");
        titleBack.Add("TLJ00045", "TLECMN02");

        titleBack.Add("TLJ00052", "TLECMN01");
        titleBack.Add("TLJ00053", "TLECMN00");
        titleBack.Add("TLJ00054", "TLECMN01");
        titleBack.Add("TLJ00055", "TLECMN02");
        titleBack.Add("TLJ00056", "TLECMN01");
        titleBack.Add("TLJ00057", "TLECMN01");
        titleBack.Add("TLJ00058", "TLECMN02");
        titleBack.Add("TLJ00059", "TLECMN01");
        titleBack.Add("TLJ00060", "TLECMN02");
        titleBack.Add("TLJ00061", "TLECMN01");
        titleBack.Add("TLJ00062", "TLECMN02");
        titleBack.Add("TLJ00063", "TLECMN01");
        titleBack.Add("TLJ00064", "TLECMN02");
        titleBack.Add("TLJ00065", "TLECMN01");
        titleBack.Add("TLJ00066", "TLECMN02");

        titleBack.Add("TLJ00073", "TLECMN01");
        titleBack.Add("TLJ00074", "TLECMN02");
        titleBack.Add("TLJ00075", "TLECMN01");
        titleBack.Add("TLJ00076", "TLECMN02");
        titleBack.Add("TLJ00077", "TLECMN01");
        titleBack.Add("TLJ00078", "TLECMN02");
        titleBack.Add("TLJ00079", "TLECMN01");
        titleBack.Add("TLJ00080", "TLECMN02");
        titleBack.Add("TLJ00081", "TLECMN01");
        titleBack.Add("TLJ00082", "TLECMN02");
        titleBack.Add("TLJ00083", "TLECMN01");
        titleBack.Add("TLJ00084", "TLECMN02");
        titleBack.Add("TLJ00085", "TLECMN01");
        titleBack.Add("TLJ00086", "TLECMN02");
        titleBack.Add("TLJ00087", "TLECMN01");
        titleBack.Add("TLJ00088", "TLECMN02");
        titleBack.Add("TLJ00089", "TLECMN01");
        titleBack.Add("TLJ00090", "TLECMN02");
        titleBack.Add("TLJ00091", "TLECMN01");
        titleBack.Add("TLJ00092", "TLECMN02");
        titleBack.Add("TLJ00093", "TLECMN01");
        titleBack.Add("TLJ00094", "TLECMN02");
        titleBack.Add("TLJ00095", "TLECMN01");
        titleBack.Add("TLJ00096", "TLECMN02");
        titleBack.Add("TLJ00097", "TLECMN02");
        titleBack.Add("TLJ00098", "TLECMN02");
        titleBack.Add("TLJ00099", "TLECMN02");
        titleBack.Add("TLJ00100", "TLECMN02");
        titleBack.Add("TLJ00101", "TLECMN02");
        titleBack.Add("TLJ00102", "TLECMN02");
        titleBack.Add("TLJ00103", "TLECMN02");
        titleBack.Add("TLJ00104", "TLECMN02");
        titleBack.Add("TLJ00105", "TLECMN02");
        titleBack.Add("TLJ00106", "TLECMN02");
        titleBack.Add("TLJ00107", "TLECMN02");
        titleBack.Add("TLJ00109", "TLECMN02");
        titleBack.Add("TLJ00110", "TLECMN02");

        // Loads and parses the cheat asset once; if the asset is absent, Resources.Load returns
        // null and construction throws.
        cheatCfg = (JSONClass)JSON.Parse(((TextAsset)Resources.Load("Config/mjCheat")).text);
    }

    private static bool inited = false;
    public static MjConfig Instance
    {
        get
        {
            // Creation is guarded by this flag rather than a null check, so the override below
            // runs once.
            if (!inited)
            {
                _instance = new MjConfig();
                // A result equal to the key itself is treated as no override, and the defaults
                // stand.
                string cfg = TextLocalization.Language.text("aiCfg");
                if (cfg != "aiCfg")
                {
                    // Only the first 20 values are used, and with fewer values the remaining
                    // defaults are kept; for example "3,5" sets aiCfg[0] to 3 and aiCfg[1] to 5.
                    string[] values = cfg.Split(',');
                    for (int i = 0; i < 20; i++)
                    {
                        if (values.Length > i)
                        {
                            // int.TryParse writes 0 into the slot when an item does not parse, so
                            // a malformed item replaces its default with 0 rather than keeping it.
                            int.TryParse(values[i], out _instance.aiCfg[i]);
                        }
                    }
                }
                inited = true;
            }
            return _instance;
        }
    }

    /* Mahjong AI Config */
    public int GetAI(int stage)
    {
        // Clamps to the table: a negative stage uses the first value and a stage past the end uses
        // the last, so stage 25 returns aiCfg[19], which is 31 by default.
        if (stage < 0)
        {
            return aiCfg[0];
        }
        if (stage >= aiCfg.Length)
        {
            return aiCfg[aiCfg.Length - 1];
        }
        return aiCfg[stage];
    }

    /// <summary>
    /// Builds a new list on each call, with one MjCheat per entry in the stage's JSON array.
    /// </summary>
    public List<MjCheat> getCheatByStage(int stg)
    {
        // Stages past the last reuse the highest stage number; because the key is built from that
        // number, this only works if the JSON keys run st00, st01 and so on with no gaps.
        if (stg >= cheatCfg.Count) stg = cheatCfg.Count - 1;
        List<MjCheat> lst = new List<MjCheat>();
        string key = "st";
        // Pads to two digits: stage 3 gives "st03", and stage 12 gives "st12".
        if (stg < 10) key += "0";
        key += stg;
        for (int i = 0; i < cheatCfg[key].Count; i++)
        {
            MjCheat cheat = new MjCheat();
            // The value -1 stays when the entry has no random, character, bamboo or circle item;
            // wind and pair items set their own ranges and leave type alone.
            cheat.type = -1;
            cheat.percent = cheatCfg[key][i]["chance"].AsFloat;
            // Items are applied in order, so when an entry lists more than one suit-type item, the
            // last one sets type, typeMax and typeMin; TYPE strings that match no case are
            // ignored.
            for (int j = 0; j < cheatCfg[key][i]["cheat"].Count; j++)
            {
                switch ((string)cheatCfg[key][i]["cheat"][j]["TYPE"])
                {
                    case "random":
                        cheat.type = 3;
                        cheat.typeMax = cheatCfg[key][i]["cheat"][j]["max"].AsInt;
                        cheat.typeMin = cheatCfg[key][i]["cheat"][j]["min"].AsInt;
                        break;
                    case "character":
                        cheat.type = 0;
                        cheat.typeMax = cheatCfg[key][i]["cheat"][j]["max"].AsInt;
                        cheat.typeMin = cheatCfg[key][i]["cheat"][j]["min"].AsInt;
                        break;
                    case "bamboo":
                        cheat.type = 1;
                        cheat.typeMax = cheatCfg[key][i]["cheat"][j]["max"].AsInt;
                        cheat.typeMin = cheatCfg[key][i]["cheat"][j]["min"].AsInt;
                        break;
                    case "circle":
                        cheat.type = 2;
                        cheat.typeMax = cheatCfg[key][i]["cheat"][j]["max"].AsInt;
                        cheat.typeMin = cheatCfg[key][i]["cheat"][j]["min"].AsInt;
                        break;
                    case "wind":
                        cheat.windMax = cheatCfg[key][i]["cheat"][j]["max"].AsInt;
                        cheat.windMin = cheatCfg[key][i]["cheat"][j]["min"].AsInt;
                        break;
                    case "pair":
                        cheat.pairMax = cheatCfg[key][i]["cheat"][j]["max"].AsInt;
                        cheat.pairMin = cheatCfg[key][i]["cheat"][j]["min"].AsInt;
                        break;
                }
            }
            lst.Add(cheat);
        }
        return lst;
    }

    private static int[] basePoint = new int[] { 1, 2, 5 };
    /// <summary>
    /// Integer power by repeated multiplication; a pow of 0 returns 1.
    /// </summary>
    private static int Pow(int num, int pow)
    {
        int result = 1;
        for (int j = 0; j < pow; j++)
        {
            result *= num;
        }
        return result;
    }

    /// <summary>
    /// Cycles through 1, 2 and 5 and gains a factor of ten every three stages, so stage 4 gives
    /// 2*10=20 and stage 19 gives 2*10^6=2,000,000. Past stage 19 it grows linearly, so stage 21
    /// gives (21-18)*2,000,000=6,000,000.
    /// </summary>
    public static int PointValue(int stage)
    {
        if (stage > 19)
        {
            return (stage - 18) * PointValue(19);
        }
        else
        {
            return basePoint[stage % 3] * Pow(10, stage / 3);
        }
    }

    private static Dictionary<string, int> bgw;
}
