using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using SimpleJSON;
using GameSecurity;
using ZallaDexLogin;

/// <summary>
/// Holds the player's save state as a single shared instance. SaveJson turns it into JSON for
/// PlayerPrefs and the cloud, and cloudDataLoad and UpdateStats fill it back from the cloud save
/// and the server.
/// </summary>
public class PXSave {
    public static bool cloudLoading = false;
    static PXSave _instance;

    public string playerID;
    public string playerName;
    public string playerTitle;

    public string fbID;
    public string googleID;

    public bool[] NewAttack;
    public bool IsKillBoss;

    public safeDouble coin;
    public safeInt gem;
    public safeInt ticketC;
    public safeInt ticketG;

    public safeDouble TransCrystal;

    public safeInt Peeling;

    public safeDouble topCoin;

    public safeInt NowHeros;

    public safeInt NowLevel;

    public DateTime LastTransTime;

    public safeDouble ReincarnCount;

    public safeDouble KillBakemonoCount;
    public safeDouble KillBossCount;
    public safeDouble KillMoneyBakemonoCount;
    public safeDouble TouchCount;
    public safeDouble CritCount;
    public safeDouble SkillCount;
    public safeInt MaxLevel;
    public safeDouble MaxCoin;
    public safeDouble TcCount;
    public safeDouble MaxPetDps;
    public safeInt MaxPetLv;
    public safeInt TouchRewardCount;
    public safeDouble AllPetDeathCount;
    public safeInt TeachProgress;

    public safeDouble Daily_KillBakemonoCount;
    public safeDouble Daily_KillBossCount;
    public safeDouble Daily_KillMoneyBakemonoCount;
    public safeDouble Daily_TouchCount;
    public safeDouble Daily_CritCount;
    public safeDouble Daily_PetLevel;
    public safeDouble Daily_TouchRewardCount;

    public safeDouble DailyBoss;
    public int DailyBossHPLevel;

    public DateTime WeekBossOverTime;
    public DateTime WeekBoss_SSRTime;
    public DateTime WeekBoss_URTime;
    public DateTime WeekBoss_LGTime;
    public DateTime ActivityBossOverTime;
    public DateTime ActivityBoss_SSRTime;
    public DateTime ActivityBoss_URTime;
    public DateTime ActivityBoss_LGTime;
    public string[] AB_Number;

    public DateTime OfflineTime;

    public DateTime PetAdsTime;

    public safeInt isVIP;

    public int LoadCheck;

    public DateTime timeStamp;
    public safeInt checkVail;
    JSONClass saveJSON;

    public safeInt win;
    public string xpUp;
    public string coinUp;
    public safeInt level;
    public safeInt xp;
    public safeInt credit;
    public safeInt topPoint;

    /// <summary>
    /// Constructing also resets shared state on HeroForm.instance and SettingData.instance: level
    /// 1, damage 1, volumes 1, shake 2. Both instances must already exist at the first access to
    /// PXSave.instance or at Reset().
    /// </summary>
    public PXSave() {
        playerID = string.Empty;
        playerName = string.Empty;
        fbID = string.Empty;
        googleID = string.Empty;
        level = 1;
        coin = 0d;
        credit = 0;
        gem = 0;
        xp = 0;
        TransCrystal = 0;
        Peeling = 0;
        ticketC = 0;
        ticketG = 0;
        topCoin = 0;
        topPoint = 0;
        NowLevel = 0;
        win = 0;
        xpUp = null;
        coinUp = null;
        LastTransTime = new DateTime();
        KillBakemonoCount = 0;
        KillBossCount = 0;
        KillMoneyBakemonoCount = 0;
        TouchCount = 0;
        CritCount = 0;
        SkillCount = 0;
        MaxLevel = 0;
        MaxCoin = 0;
        TcCount = 0;
        MaxPetDps = 0;
        MaxPetLv = 0;
        ReincarnCount = 0;
        TouchRewardCount = 0;
        AllPetDeathCount = 0;
        TeachProgress = 0;

        Daily_KillBakemonoCount = 0;
        Daily_KillBossCount = 0;
        Daily_KillMoneyBakemonoCount = 0;
        Daily_TouchCount = 0;
        Daily_CritCount = 0;
        Daily_PetLevel = 0;
        Daily_TouchRewardCount = 0;

        DailyBoss = 0;
        DailyBossHPLevel = 0;
        WeekBossOverTime = new DateTime();
        WeekBoss_SSRTime = new DateTime();
        WeekBoss_URTime = new DateTime();
        WeekBoss_LGTime = new DateTime();
        ActivityBossOverTime = new DateTime();
        ActivityBoss_SSRTime = new DateTime();
        ActivityBoss_URTime = new DateTime();
        ActivityBoss_LGTime = new DateTime();
        AB_Number = new string[6];

        OfflineTime = new DateTime();

        PetAdsTime = new DateTime();

        isVIP = 0;

        NowHeros = 1;
        NewAttack = new bool[6];
        IsKillBoss = false;
        HeroForm.instance.m_CharacterLV = 1;
        HeroForm.instance.m_AttackDamage = 1;

        SystemSettings.SettingData.instance.sensitivity = 1f;
        SystemSettings.SettingData.instance.sfxVolume = 1f;
        SystemSettings.SettingData.instance.musicVolume = 1f;
        SystemSettings.SettingData.instance.shake = 2;

        saveJSON = new JSONClass();
    }

    /// <summary>
    /// Created on first access. Reset() replaces it, so references held elsewhere keep the old
    /// object.
    /// </summary>
    public static PXSave instance {
        get {
            if (_instance == null) {
                _instance = new PXSave();
            }
            return _instance;
        }
    }

    /// <summary>
    /// An unlisted currency returns false, so nothing unknown is ever reported as affordable.
    /// </summary>
    public static bool canAfford(ItemCost cost) {
        switch (cost.currency) {
        case InGameCurrency.coin:
            return ((double)instance.coin) >= cost.amount;
        case InGameCurrency.credit:
            return ((float)instance.credit) >= cost.amount;
        case InGameCurrency.gem:
            return ((float)instance.gem) >= cost.amount;
        case InGameCurrency.tickC:
            return ((float)instance.ticketC) >= cost.amount;
        case InGameCurrency.tickG:
            return ((float)instance.ticketG) >= cost.amount;
        case InGameCurrency.TransCrystal:
            return ((double)instance.TransCrystal) >= cost.amount;
        case InGameCurrency.Peeling:
            return ((float)instance.Peeling) >= cost.amount;
        }
        return false;
    }

    public static bool canAfford(InGameCurrency currency, double amount) {
        switch (currency) {
        case InGameCurrency.coin:
            return ((double)instance.coin) >= amount;
        case InGameCurrency.credit:
            return ((float)instance.credit) >= amount;
        case InGameCurrency.gem:
            return ((float)instance.gem) >= amount;
        case InGameCurrency.tickC:
            return ((float)instance.ticketC) >= amount;
        case InGameCurrency.tickG:
            return ((float)instance.ticketG) >= amount;
        case InGameCurrency.TransCrystal:
            return ((double)instance.TransCrystal) >= amount;
        case InGameCurrency.Peeling:
            return ((float)instance.Peeling) >= amount;
        }
        return false;
    }

    /// <summary>
    /// No affordability check is made here, so callers are expected to call canAfford first. Only
    /// coin and TransCrystal are clamped at zero. The int currencies can go below zero, and the
    /// amount is truncated toward zero: 2.9 pays 2.
    /// </summary>
    public static void pay(ItemCost cost) {
        switch (cost.currency) {
        case InGameCurrency.coin:
            instance.coin -= cost.amount;
            break;
        case InGameCurrency.credit:
            instance.credit -= (int)cost.amount;
            break;
        case InGameCurrency.gem:
            instance.gem -= (int)cost.amount;
            break;
        case InGameCurrency.tickC:
            instance.ticketC -= (int)cost.amount;
            break;
        case InGameCurrency.tickG:
            instance.ticketG -= (int)cost.amount;
            break;
        case InGameCurrency.TransCrystal:
            instance.TransCrystal -= cost.amount;
            break;
        case InGameCurrency.Peeling:
            instance.Peeling -= (int)cost.amount;
            break;
        }
        // The clamp runs after every payment, whatever currency was paid.
        if (instance.coin < 0) {
            instance.coin = 0d;
        }
        if (instance.TransCrystal < 0) {
            instance.TransCrystal = 0d;
        }
        // The HUD refresh is skipped when no HUD instance exists, for example before the game
        // scene loads.
        if (PXHUD.instance != null) {
            PXHUD.instance.AllUpdateHUD();
        }
    }

    public static void pay(InGameCurrency currency, double amount) {
        switch (currency) {
        case InGameCurrency.coin:
            instance.coin -= amount;
            break;
        case InGameCurrency.credit:
            instance.credit -= (int)amount;
            break;
        case InGameCurrency.gem:
            instance.gem -= (int)amount;
            break;
        case InGameCurrency.tickC:
            instance.ticketC -= (int)amount;
            break;
        case InGameCurrency.tickG:
            instance.ticketG -= (int)amount;
            break;
        case InGameCurrency.TransCrystal:
            instance.TransCrystal -= amount;
            break;
        case InGameCurrency.Peeling:
            instance.Peeling -= (int)amount;
            break;
        }
        if(instance.coin < 0){
            instance.coin = 0;
        }
        if (instance.TransCrystal < 0) {
            instance.TransCrystal = 0d;
        }
        if (PXHUD.instance != null) {
            PXHUD.instance.AllUpdateHUD();
        }
    }

    /// <summary>
    /// Coin and TransCrystal take the amount as is. The long and double overloads truncate to int
    /// for the other currencies, so 2.7 gems adds 2.
    /// </summary>
    public static void earnCurrency(InGameCurrency currency, int amount) {
        switch (currency) {
        case InGameCurrency.coin:
            instance.coin += amount;
            break;
        case InGameCurrency.credit:
            instance.credit += amount;
            break;
        case InGameCurrency.gem:
            instance.gem += amount;
            break;
        case InGameCurrency.tickC:
            instance.ticketC += amount;
            break;
        case InGameCurrency.tickG:
            instance.ticketG += amount;
            break;
        case InGameCurrency.TransCrystal:
            instance.TransCrystal += amount;
            break;
        case InGameCurrency.Peeling:
            instance.Peeling += amount;
            break;
        }
        if (PXHUD.instance != null) {
            PXHUD.instance.AllUpdateHUD();
        }
    }

    public static void earnCurrency(InGameCurrency currency, long amount) {
        switch (currency) {
        case InGameCurrency.coin:
            instance.coin += amount;
            break;
        case InGameCurrency.credit:
            instance.credit += (int)amount;
            break;
        case InGameCurrency.gem:
            instance.gem += (int)amount;
            break;
        case InGameCurrency.tickC:
            instance.ticketC += (int)amount;
            break;
        case InGameCurrency.tickG:
            instance.ticketG += (int)amount;
            break;
        case InGameCurrency.TransCrystal:
            instance.TransCrystal += amount;
            break;
        case InGameCurrency.Peeling:
            instance.Peeling += (int)amount;
            break;
        }
        if (PXHUD.instance != null) {
            PXHUD.instance.AllUpdateHUD();
        }
    }

    public static void earnCurrency(InGameCurrency currency, double amount) {
        switch (currency) {
        case InGameCurrency.coin:
            instance.coin += amount;
            break;
        case InGameCurrency.credit:
            instance.credit += (int)amount;
            break;
        case InGameCurrency.gem:
            instance.gem += (int)amount;
            break;
        case InGameCurrency.tickC:
            instance.ticketC += (int)amount;
            break;
        case InGameCurrency.tickG:
            instance.ticketG += (int)amount;
            break;
        case InGameCurrency.TransCrystal:
            instance.TransCrystal += amount;
            break;
        case InGameCurrency.Peeling:
            instance.Peeling += (int)amount;
            break;
        }
        if (PXHUD.instance != null) {
            PXHUD.instance.AllUpdateHUD();
        }
    }

    public static void save(bool _saveMustBe = false) {

        // Skipped when savePxDataTest reports true, unless the caller forces the save.
        if (PxTapGameControl.instance.savePxDataTest() && !_saveMustBe) {
            return;
        }

        JSONClass jsonvalue = new JSONClass();
        // A hero level or damage at or below zero means the in-memory state is not a real game
        // state. In that case the last string stored under "data" is saved again instead, so a
        // blank state is never written out. If that string does not parse, nothing at all is
        // written.
        if (HeroForm.instance.m_CharacterLV <= 0 || HeroForm.instance.GetDMG() <= 0) {
            string s = PlayerPrefs.GetString("data");
            jsonvalue = (JSONClass)JSONClass.Parse(s);
            if (jsonvalue == null) {
                return;
            }
        }
        else {
            jsonvalue = SaveJson();
        }

        PlayerPrefs.SetString("pid", GameServer.playerInfo.id.ToString());
        PlayerPrefs.SetString("lang", SystemSettings.SettingData.instance.language);
        PlayerPrefs.SetFloat("sound", SystemSettings.SettingData.instance.sfxVolume);
        PlayerPrefs.SetFloat("music", SystemSettings.SettingData.instance.musicVolume);

        // "data" is written before the local and cloud saves and again afterwards. The second
        // write is wrapped so that an exception there cannot escape save().
        PlayerPrefs.SetString("data", jsonvalue.ToString());
        PxTapGameControl.instance.savePxData(jsonvalue, _saveMustBe);
        cloudDataSave(_saveMustBe, jsonvalue);
        try{
            PlayerPrefs.SetString("data", jsonvalue.ToString());
        }catch{
        }
    }

    /// <summary>
    /// When no JSON is passed, a fresh snapshot is built from the current state.
    /// </summary>
    public static void cloudDataSave(bool mustSave = false, JSONClass jsonvalue = null) {
        if (jsonvalue == null) {
            jsonvalue = SaveJson();
        }
        GameServer.uploadSave(jsonvalue.ToString(), cloudDataSaveReceive, mustSave);
    }

    /// <summary>
    /// Both texts are checked separately, so a reply carrying both an error and a message logs
    /// both.
    /// </summary>
    public static void cloudDataSaveReceive(string err, string message) {
        if (err != null) {
            PxTapGameControl.DeBug("上傳CloudSave失敗:\n" + err);
        }
        if (message != null) {
            PxTapGameControl.DeBug("上傳CloudSave成功:\n" + message);
        }
    }

    public static JSONClass SaveJson() {
        JSONClass n = new JSONClass();

        //版本號
        n["saveVersion"].AsInt = 1;

        //基本資料
        n["playerID"] = instance.playerID;
        n["playerName"] = instance.playerName;
        n["fbID"] = instance.fbID;
        n["googleID"] = instance.googleID;

        //道具
        n["level"].AsInt = (int)instance.level;
        n["xp"].AsInt = (int)instance.xp;
        n["coin"].AsDouble = (double)instance.coin;
        n["credit"].AsInt = (int)instance.credit;
        n["gem"].AsInt = (int)instance.gem;
        n["ticketC"].AsInt = (int)instance.ticketC;
        n["ticketG"].AsInt = (int)instance.ticketG;
        n["TransCrystal"].AsDouble = (double)instance.TransCrystal;

        //英雄資料
        n["characterform"] = GetPlayer();

        //夥伴
        n["petform"] = GetPet();

        //其他
        n["NowLevel"].AsInt = (int)instance.NowLevel;
        n["Vip"].AsInt = (int)instance.isVIP;

        //時間戳
        n["timeStamp"] = ZallaDexLogin.GameServer.ServerTime.ToString("MM-dd-yyyy HH:mm:ss");

        //設定值
        n["sound"].AsFloat = SystemSettings.SettingData.instance.sfxVolume;
        n["music"].AsFloat = SystemSettings.SettingData.instance.musicVolume;
        n["sensitivity"].AsFloat = SystemSettings.SettingData.instance.sensitivity;
        n["shake"].AsInt = SystemSettings.SettingData.instance.shake;
        n["lang"] = SystemSettings.SettingData.instance.language;

        //校驗碼
        n["hash"] = EncryptionHash.Md5Sum(instance.playerID + instance.playerName + instance.coin.ToString() + instance.gem.ToString());

        return n;
    }

    public static JSONClass GetPet() {
        JSONClass json = new JSONClass();

        json["count"].AsInt = PxTapGameControl.instance.m_PetCount;
        // The 33 pet slots are indexed from 0, so keys run from "lv0" to "lv32". Zero levels,
        // counts, states, evolutions and empty reborn times are left out. The loader reads a
        // missing key as 0 or null.
        for (int i = 0; i < 33; i++) {
            if (PetForm.GetLv(i) > 0) {
                json["lv" + i.ToString()].AsInt = PetForm.GetLv(i);
            }
            if (PetForm.GetSkillCount(i) > 0) {
                json["skillcount" + i.ToString()].AsInt = PetForm.GetSkillCount(i);
            }
            if (PetForm.GetPetState(i) > 0) {
                json["state" + i.ToString()].AsInt = PetForm.GetPetState(i);
            }
            if (PetForm.GetEvolution(i) > 0) {
                json["evo" + i.ToString()].AsInt = PetForm.GetEvolution(i);
            }
            if (PetForm.GetRebornTime(i) != string.Empty && PetForm.GetRebornTime(i) != null) {
                json["reborntime" + i.ToString()] = PetForm.GetRebornTime(i);
            }
        }

        return json;
    }

    public static JSONClass GetPlayer() {
        JSONClass json = new JSONClass();

        json["lv"].AsInt = HeroForm.instance.m_CharacterLV;
        json["heronumber"].AsInt = PxTapGameControl.instance.m_Character;
        json["dmg"].AsDouble = HeroForm.instance.GetDMG();
        json["spendcoin"].AsDouble = HeroForm.instance.m_SpendCoin;
        for (int i = 0; i < instance.NewAttack.Length; i++) {
            json["newattack" + i.ToString()].AsBool = instance.NewAttack[i];
        }
        json["newtouchattack"].AsInt = HeroForm.instance.m_TouchAttackState;
        json["newslideattack"].AsInt = HeroForm.instance.m_SlideAttackState;
        json["iskillboss"].AsBool = instance.IsKillBoss;
        // Skill keys are numbered from 1 ("skill1state" to "skill6state") over 0-based arrays.
        // "sddition" must stay spelled exactly as the loader reads it.
        for (int j = 0; j < 6; j++) {
            json["skill" + (j + 1) + "state"].AsInt = HeroSkillForm.GetSkillState(j);
            json["skill" + (j + 1) + "lv"].AsInt = HeroSkillForm.GetSkillLv(j);
            json["skill" + (j + 1) + "cdover"] = HeroSkillForm.GetUsageTime(j);
            json["skill" + (j + 1) + "sddition"].AsFloat = HeroSkillForm.instance.m_HeroAddition[j];
        }
        json["fs"].AsInt = OtherSkillForm.GetSkillState(0);
        json["gs"].AsInt = OtherSkillForm.GetSkillState(1);
        json["fu"] = OtherSkillForm.GetSkillUsage(0);
        json["gu"] = OtherSkillForm.GetSkillUsage(1);
        json["changeskill"].AsInt = HeroSkillForm.instance.m_ChangeHeroState;
        json["changeskillcdover"] = HeroSkillForm.instance.m_ChangeHeroUsageTime;

        json["levelpoint"].AsInt = PxTapGameControl.instance.m_LevelPoint;

        json["dbh"].AsInt = instance.DailyBossHPLevel;

        // DateTimes are written with ToString() in the current culture and read back with
        // Convert.ToDateTime. A save made under one culture may not parse under another.
        json["dbr"] = PxTapGameControl.instance.m_DoubleRewardsOverTime.ToString();
        json["cspndot"] = PxTapGameControl.instance.m_CashSkillPetNotDeathOverTime.ToString();
        json["cstot"] = PxTapGameControl.instance.m_CashSkillTouchOverTime.ToString();
        json["csbttot"] = PxTapGameControl.instance.m_CashSkillBakemonoTonTonOverTime.ToString();
        json["csact"] = PxTapGameControl.instance.m_CashSkillAutoClearanceTime.ToString();

        //装备
        json["puton3"] = HeroForm.m_EM3xx;
        json["puton4"] = HeroForm.m_EM4xx;

        // putonX and putonY are indexed by the putonA count, so m_EMAxX and m_EMAxY must be at
        // least as long as m_EMAxx.
        for (int k = 0; k < HeroForm.m_EMAxx.Count; k++) {
            json["putonA"][k] = HeroForm.m_EMAxx[k].ToString();
            json["putonX"][k] = HeroForm.m_EMAxX[k].ToString();
            json["putonY"][k] = HeroForm.m_EMAxY[k].ToString();
        }

        // Empty cooldown strings and zero point values are skipped. On load, a missing key becomes
        // a default DateTime string or 0.
        for (int m = 0; m < EquipmentForm.instance.m_ResetTime.Length; m++) {
            if (EquipmentForm.instance.m_ResetTime[m] != string.Empty && EquipmentForm.instance.m_ResetTime[m] != null) {
                json["emlevelupcooltime" + m.ToString()] = EquipmentForm.instance.m_ResetTime[m].ToString();
            }
        }
        for (int n = 0; n < EquipmentForm.instance.m_AFPoints.Length; n++) {
            if (EquipmentForm.instance.m_AFPoints[n] != 0) {
                json["AFlevelup" + n.ToString()] = EquipmentForm.instance.m_AFPoints[n].ToString();
            }
        }
        for (int p = 0; p < EquipmentForm.instance.m_SkillPoints.Length; p++) {
            if (EquipmentForm.instance.m_SkillPoints[p] != 0) {
                json["Skilllevelup" + p.ToString()] = EquipmentForm.instance.m_SkillPoints[p].ToString();
            }
        }
        for (int q = 0; q < EquipmentForm.instance.m_EMPoints.Length; q++) {
            if (EquipmentForm.instance.m_EMPoints[q] != 0) {
                json["EMlevelup" + q.ToString()] = EquipmentForm.instance.m_EMPoints[q].ToString();
            }

        }
        //魂装備
        for (int x = 0; x < SoulEquipmentForm.instance.m_DailyNewEranSolEmItem.Count; x++) {
            json["dailynewsolem"][x] = SoulEquipmentForm.instance.m_DailyNewEranSolEmItem[x].ToString();
        }

        for (int y = 0; y < SoulEquipmentForm.m_SolEMAxx.Count; y++) {
            json["solemsp"][y] = SoulEquipmentForm.m_SolEMAxx[y].ToString();
        }

        //BOSS時間-週BOSS
        json["newweekbosstime"] = instance.WeekBossOverTime.ToString();
        json["newweekbossSSRtime"] = instance.WeekBoss_SSRTime.ToString();
        json["newweekbossURtime"] = instance.WeekBoss_URTime.ToString();
        json["newweekbossLGtime"] = instance.WeekBoss_LGTime.ToString();
        //BOSS時間-活動BOSS
        json["newactivitybosstime"] = instance.ActivityBossOverTime.ToString();
        json["newactivitybossSSRtime"] = instance.ActivityBoss_SSRTime.ToString();
        json["newactivitybossURtime"] = instance.ActivityBoss_URTime.ToString();
        json["newactivitybossLGtime"] = instance.ActivityBoss_LGTime.ToString();
        //BOSS 亂數
        for (int z = 0; z < instance.AB_Number.Length; z++) {
            json["newabnumber" + z.ToString()] = instance.AB_Number[z];
        }

        //離線金幣
        json["offlinecoin"] = GameServer.ServerTime.ToString();

        //夥伴廣告時間
        json["petadstime"] = instance.PetAdsTime.ToString();

        // Every save written here has loadcheck 1, so a LoadCheck of 0 after loading means the key
        // was absent.
        json["loadcheck"].AsInt = 1;

        return json;
    }

    /// <summary>
    /// A null json returns before anything is changed. playerID comes from the "pid" key that
    /// save() stores, and the name from the server player info.
    /// </summary>
    public static void UpdateStats(JSONClass json) {
        if (json == null) {
            return;
        }
        PxTapGameControl.DeBug("Server資料:"+json.ToString());
        instance.playerID = PlayerPrefs.GetString("pid");
        instance.playerName = GameServer.playerInfo.nick;
        instance.xp = json["xp"].AsInt;
        instance.coin = json["coin"].AsDouble;
        instance.gem = json["gem"].AsInt;
        instance.TransCrystal = json["TransCrystal"].AsDouble;
        instance.NowHeros = json["HeroCount"].AsInt;
        instance.Peeling = json["Peeling"].AsInt;
        instance.ReincarnCount = json["PrestigeCount"].AsDouble;
        instance.AllPetDeathCount = json["AllPetDeathCount"].AsDouble;
        instance.NowLevel = json["NowLevel"].AsInt;
        instance.TouchCount = json["TouchCount"].AsDouble;
        instance.CritCount = json["TouchPowCount"].AsDouble;
        instance.TcCount = json["TopTransCrystal"].AsDouble;
        HeroForm.instance.m_CharacterLV = json["myLv"].AsInt;

        // The achievement and daily counters come from the server tables, not from the json
        // argument.
        instance.TeachProgress = ZallaDexLogin.GameServer.Achieve["NoviceTeach"].AsInt;

        instance.KillBakemonoCount = ZallaDexLogin.GameServer.Achieve["TotalKillMonster"].AsDouble;
        instance.KillBossCount = ZallaDexLogin.GameServer.Achieve["TotalKillBoss"].AsDouble;
        instance.KillMoneyBakemonoCount = ZallaDexLogin.GameServer.Achieve["TotalKillWing"].AsDouble;
        instance.SkillCount = ZallaDexLogin.GameServer.Achieve["TouchSkillNo1"].AsDouble;
        instance.MaxLevel = ZallaDexLogin.GameServer.Achieve["NowLevelMission"].AsInt;
        instance.MaxCoin = ZallaDexLogin.GameServer.Achieve["CoinMission"].AsDouble;
        instance.MaxPetDps = ZallaDexLogin.GameServer.Achieve["DPSMission"].AsDouble;
        instance.MaxPetLv = ZallaDexLogin.GameServer.Achieve["AllPetLevelMission"].AsInt;
        instance.TouchRewardCount = ZallaDexLogin.GameServer.Achieve["TouchSmallEye"].AsInt;

        instance.Daily_KillBakemonoCount = ZallaDexLogin.GameServer.DailyDone["TotalKillMonster"].AsDouble;
        instance.Daily_KillBossCount = ZallaDexLogin.GameServer.DailyDone["TotalKillBoss"].AsDouble;
        instance.Daily_KillMoneyBakemonoCount = ZallaDexLogin.GameServer.DailyDone["TotalKillWing"].AsDouble;
        instance.Daily_TouchCount = ZallaDexLogin.GameServer.DailyDone["TouchCountMission"].AsDouble;
        instance.Daily_CritCount = ZallaDexLogin.GameServer.DailyDone["TouchPowCountMS"].AsDouble;
        instance.Daily_PetLevel = ZallaDexLogin.GameServer.DailyDone["AllPetLevelMission"].AsDouble;
        instance.Daily_TouchRewardCount = ZallaDexLogin.GameServer.DailyDone["TouchSmallEye"].AsDouble;

        //Item 設定
        for (int i = 0; i < GameServer.ItemList.Count; i++) {
            switch (GameServer.ItemList.getKeyAt(i)) {
            case "8":
                break;
            case "9":
                break;
            case "10":
                break;
            case "11":
                // Item "11" overwrites its value, while the cash items below add to the current
                // count. Running this method twice in one session doubles the cash items. Each
                // plain key and its "s" variant add to the same counter. Keys "8", "9" and "10"
                // are read but ignored.
                PxTapGameControl.instance.m_ItemPetUPWeapon = (GameSecurity.safeInt)GameServer.ItemList[i].AsInt;
                break;

            case "101":
                PxTapGameControl.instance.m_ItemCashItem01 += GameServer.ItemList[i].AsInt;
                break;
            case "111":
                PxTapGameControl.instance.m_ItemCashItem02 += GameServer.ItemList[i].AsInt;
                break;
            case "121":
                PxTapGameControl.instance.m_ItemCashItem03 += GameServer.ItemList[i].AsInt;
                break;
            case "131":
                PxTapGameControl.instance.m_ItemCashItem04 += GameServer.ItemList[i].AsInt;
                break;
            case "141":
                PxTapGameControl.instance.m_ItemCashItem05 += GameServer.ItemList[i].AsInt;
                break;
            case "151":
                PxTapGameControl.instance.m_ItemCashItem06 += GameServer.ItemList[i].AsInt;
                break;
            case "161":
                PxTapGameControl.instance.m_ItemCashItem07 += GameServer.ItemList[i].AsInt;
                break;
            case "101s":
                PxTapGameControl.instance.m_ItemCashItem01 += GameServer.ItemList[i].AsInt;
                break;
            case "111s":
                PxTapGameControl.instance.m_ItemCashItem02 += GameServer.ItemList[i].AsInt;
                break;
            case "121s":
                PxTapGameControl.instance.m_ItemCashItem03 += GameServer.ItemList[i].AsInt;
                break;
            case "131s":
                PxTapGameControl.instance.m_ItemCashItem04 += GameServer.ItemList[i].AsInt;
                break;
            case "141s":
                PxTapGameControl.instance.m_ItemCashItem05 += GameServer.ItemList[i].AsInt;
                break;
            case "151s":
                PxTapGameControl.instance.m_ItemCashItem06 += GameServer.ItemList[i].AsInt;
                break;
            case "161s":
                PxTapGameControl.instance.m_ItemCashItem07 += GameServer.ItemList[i].AsInt;
                break;
            case "PT001":
                PetForm.instance.m_StrengthenCount[0] = GameServer.ItemList[i].AsInt;
                break;
            case "PT002":
                PetForm.instance.m_StrengthenCount[1] = GameServer.ItemList[i].AsInt;
                break;
            case "PT003":
                PetForm.instance.m_StrengthenCount[2] = GameServer.ItemList[i].AsInt;
                break;
            case "PT004":
                PetForm.instance.m_StrengthenCount[3] = GameServer.ItemList[i].AsInt;
                break;
            case "PT005":
                PetForm.instance.m_StrengthenCount[4] = GameServer.ItemList[i].AsInt;
                break;
            case "PT006":
                PetForm.instance.m_StrengthenCount[5] = GameServer.ItemList[i].AsInt;
                break;
            case "PT007":
                PetForm.instance.m_StrengthenCount[6] = GameServer.ItemList[i].AsInt;
                break;
            case "PT008":
                PetForm.instance.m_StrengthenCount[7] = GameServer.ItemList[i].AsInt;
                break;
            case "PT009":
                PetForm.instance.m_StrengthenCount[8] = GameServer.ItemList[i].AsInt;
                break;
            case "PT010":
                PetForm.instance.m_StrengthenCount[9] = GameServer.ItemList[i].AsInt;
                break;
            case "PT011":
                PetForm.instance.m_StrengthenCount[10] = GameServer.ItemList[i].AsInt;
                break;
            case "PT012":
                PetForm.instance.m_StrengthenCount[11] = GameServer.ItemList[i].AsInt;
                break;
            case "PT013":
                PetForm.instance.m_StrengthenCount[12] = GameServer.ItemList[i].AsInt;
                break;
            case "PT014":
                PetForm.instance.m_StrengthenCount[13] = GameServer.ItemList[i].AsInt;
                break;
            case "PT015":
                PetForm.instance.m_StrengthenCount[14] = GameServer.ItemList[i].AsInt;
                break;
            case "PT016":
                PetForm.instance.m_StrengthenCount[15] = GameServer.ItemList[i].AsInt;
                break;
            case "PT017":
                PetForm.instance.m_StrengthenCount[16] = GameServer.ItemList[i].AsInt;
                break;
            case "PT018":
                PetForm.instance.m_StrengthenCount[17] = GameServer.ItemList[i].AsInt;
                break;
            case "PT019":
                PetForm.instance.m_StrengthenCount[18] = GameServer.ItemList[i].AsInt;
                break;
            case "PT020":
                PetForm.instance.m_StrengthenCount[19] = GameServer.ItemList[i].AsInt;
                break;
            case "PT021":
                PetForm.instance.m_StrengthenCount[20] = GameServer.ItemList[i].AsInt;
                break;
            case "PT022":
                PetForm.instance.m_StrengthenCount[21] = GameServer.ItemList[i].AsInt;
                break;
            case "PT023":
                PetForm.instance.m_StrengthenCount[22] = GameServer.ItemList[i].AsInt;
                break;
            case "PT024":
                PetForm.instance.m_StrengthenCount[23] = GameServer.ItemList[i].AsInt;
                break;
            case "PT025":
                PetForm.instance.m_StrengthenCount[24] = GameServer.ItemList[i].AsInt;
                break;
            case "PT026":
                PetForm.instance.m_StrengthenCount[25] = GameServer.ItemList[i].AsInt;
                break;
            case "PT027":
                PetForm.instance.m_StrengthenCount[26] = GameServer.ItemList[i].AsInt;
                break;
            case "PT028":
                PetForm.instance.m_StrengthenCount[27] = GameServer.ItemList[i].AsInt;
                break;
            case "PT029":
                PetForm.instance.m_StrengthenCount[28] = GameServer.ItemList[i].AsInt;
                break;
            case "PT030":
                PetForm.instance.m_StrengthenCount[29] = GameServer.ItemList[i].AsInt;
                break;
            case "PT031":
                PetForm.instance.m_StrengthenCount[30] = GameServer.ItemList[i].AsInt;
                break;
            case "PT032":
                PetForm.instance.m_StrengthenCount[31] = GameServer.ItemList[i].AsInt;
                break;
            case "PT033":
                PetForm.instance.m_StrengthenCount[32] = GameServer.ItemList[i].AsInt;
                break;
            case "EmItemAmount":
                HeroForm.m_EMMaxCount = GameServer.ItemList[i].AsInt;
                break;
            case "SolItemAmount":
                SoulEquipmentForm.m_SolEmMapMaxCount = GameServer.ItemList[i].AsInt;
                break;
            }
        }

        //夥伴資訊
        int petCount = 0;
        for (int i = 0; i < GameServer.PetList.Length; i++) {
            // Types containing "PT0" map PT001..PT033 to slots 0..32. Any other such type leaves
            // iPetChange at 0 and writes into slot 0. petCount counts every matching entry,
            // including repeated types.
            if (GameServer.PetList[i].type.IndexOf("PT0") > -1) {
                int iPetChange = 0;
                switch (GameServer.PetList[i].type) {
                    case "PT001":
                        iPetChange = 0;
                        break;
                    case "PT002":
                        iPetChange = 1;
                        break;
                    case "PT003":
                        iPetChange = 2;
                        break;
                    case "PT004":
                        iPetChange = 3;
                        break;
                    case "PT005":
                        iPetChange = 4;
                        break;
                    case "PT006":
                        iPetChange = 5;
                        break;
                    case "PT007":
                        iPetChange = 6;
                        break;
                    case "PT008":
                        iPetChange = 7;
                        break;
                    case "PT009":
                        iPetChange = 8;
                        break;
                    case "PT010":
                        iPetChange = 9;
                        break;
                    case "PT011":
                        iPetChange = 10;
                        break;
                    case "PT012":
                        iPetChange = 11;
                        break;
                    case "PT013":
                        iPetChange = 12;
                        break;
                    case "PT014":
                        iPetChange = 13;
                        break;
                    case "PT015":
                        iPetChange = 14;
                        break;
                    case "PT016":
                        iPetChange = 15;
                        break;
                    case "PT017":
                        iPetChange = 16;
                        break;
                    case "PT018":
                        iPetChange = 17;
                        break;
                    case "PT019":
                        iPetChange = 18;
                        break;
                    case "PT020":
                        iPetChange = 19;
                        break;
                    case "PT021":
                        iPetChange = 20;
                        break;
                    case "PT022":
                        iPetChange = 21;
                        break;
                    case "PT023":
                        iPetChange = 22;
                        break;
                    case "PT024":
                        iPetChange = 23;
                        break;
                    case "PT025":
                        iPetChange = 24;
                        break;
                    case "PT026":
                        iPetChange = 25;
                        break;
                    case "PT027":
                        iPetChange = 26;
                        break;
                    case "PT028":
                        iPetChange = 27;
                        break;
                    case "PT029":
                        iPetChange = 28;
                        break;
                    case "PT030":
                        iPetChange = 29;
                        break;
                    case "PT031":
                        iPetChange = 30;
                        break;
                    case "PT032":
                        iPetChange = 31;
                        break;
                    case "PT033":
                        iPetChange = 32;
                        break;
                }
                PetForm.instance.m_Lv[iPetChange] = GameServer.PetList[i].level;
                PetForm.instance.m_SkillCount[iPetChange] = GameServer.PetList[i].rank;
                PetForm.instance.m_State[iPetChange] = GameServer.PetList[i].status;
                PetForm.instance.m_RebornTime[iPetChange] = GameServer.PetList[i].cooldown1.ToString();
                petCount++;

            }
        }
        PxTapGameControl.instance.m_PetCount = petCount;

        //武器資訊
        int iItemCount = ArtifactForm.instance.GetAFHaveCount();
        int iiItemCount = iItemCount;
        for (int i2 = 0; i2 < GameServer.ItemList.Count; i2++) {
            // Artifacts are appended only when the key is not among the entries present before
            // this loop and the count is above 0. They start at the current count, and m_AFHave
            // must have room for them. The number is the key without its first three characters,
            // so "AF012" is stored as "12".
            if (GameServer.ItemList.getKeyAt(i2).IndexOf("AF0") > -1) {
                bool found = false;
                for (int ii = 0; ii < iItemCount; ii++) {
                    if (ArtifactForm.instance.GetAFHave(ii, 1) == GameServer.ItemList.getKeyAt(i2)) {
                        found = true;
                        break;
                    }
                }

                if (!found && GameServer.ItemList[i2].AsInt > 0) {
                    ArtifactForm.instance.m_AFHave[iiItemCount, 0] = int.Parse(GameServer.ItemList.getKeyAt(i2).Remove(0, 3)).ToString();
                    ArtifactForm.instance.m_AFHave[iiItemCount, 1] = GameServer.ItemList.getKeyAt(i2);
                    ArtifactForm.instance.m_AFHave[iiItemCount, 2] = GameServer.ItemList[i2];
                    iiItemCount++;

                }

            }
        }
        ArtifactForm.instance.m_AFHaveCount = iiItemCount;


        PxTapGameControl.instance.m_isRank = json["pstate"].AsInt;
        PxTapGameControl.instance.m_RankisStart = json["pstop"].AsInt;
        try {
            // A missing or unparsable time falls back to the default DateTime.
            instance.LastTransTime = Convert.ToDateTime((string)json["LastTransTime"]);
        }
        catch {
            instance.LastTransTime = new DateTime();
        }

        instance.ticketC = json["tickC"].AsInt;
        instance.ticketG = json["tickG"].AsInt;
        instance.topPoint = json["topPoint"].AsInt;
        instance.topCoin = json["topCoin"].AsDouble;

        instance.win = json["win"].AsInt;

    }

    /// <summary>
    /// Each field gets the first mall item the player holds a count above 0 of, or stays null when
    /// none is owned.
    /// </summary>
    public void FetchItem() {
        coinUp = null;
        xpUp = null;
        for (int i = 0; i < P5UI_210_Mall.coinUp.Count; i++) {
            if (GameServer.ItemList[P5UI_210_Mall.coinUp[i]] != null && GameServer.ItemList[P5UI_210_Mall.coinUp[i]].AsInt > 0) {
                coinUp = P5UI_210_Mall.coinUp[i];
                break;
            }
        }
        for (int i = 0; i < P5UI_210_Mall.xpUp.Count; i++) {
            if (GameServer.ItemList[P5UI_210_Mall.xpUp[i]] != null && GameServer.ItemList[P5UI_210_Mall.xpUp[i]].AsInt > 0) {
                xpUp = P5UI_210_Mall.xpUp[i];
                break;
            }
        }
    }

    //雲端存檔讀取 
    static int LoadCountMax = 2;
    static int LoadCount = 0;
    static bool Cloudsupport = false;
    public static void cloudDataLoadRequest() {
        GameServer.downloadSave(cloudDataLoad);
    }

    public static void OldcloudDataLoadRequest() {
        GameServer.DownLoadOldSave(cloudDataLoad);
    }

    // Gives up the load for now: the loading screen goes and the player is asked to resume.
    static void cloudDataLoadAskResume() {
        Loading.Hide();
        ConfirmationWindow.Create(TextLocalization.Language.text("confirmResumeGame"), cloudDataLoadResume);
    }

    /// <summary>
    /// Declining leaves the loading screen hidden and starts no further request.
    /// </summary>
    static void cloudDataLoadResume(bool value) {
        if (value) {
            Loading.Show();
            cloudDataLoadRequest();
        }
    }

    public static void cloudDataLoad(string err, string message) {
        if (message == null) {
            TextEffect.Notice(TextLocalization.Language.text("reportFail"));
            cloudDataLoadAskResume();
            return;
        }
        string s = message;
        string decryptedString;
        JSONClass Data = new JSONClass();

        // A message starting with '{' is read as plain JSON. Anything else, including an empty
        // string, goes to the decrypt path.
        if (s.Length > 0 && s[0] == '{') {
            try {
                Data = (JSONClass)JSONNode.Parse(s);
                if (Data["saveVersion"].AsInt > 0) {
                    instance.playerID = Data["playerID"];
                    instance.playerName = Data["playerName"];
                    if (Data["hash"] == null || Data["hash"] == (string.Empty) || Data["saveVersion"] == null || Data["saveVersion"] == (string.Empty) || Data["characterform"]["lv"] == null || Data["characterform"]["lv"] == (string.Empty)) {
                        throw new System.Exception();
                    }
                    // "backup" keeps the raw message as received. On the encrypted path that means
                    // the still-encrypted text, which the catch below decrypts again.
                    PlayerPrefs.SetString("backup", s);
                }else{
                    PlayerPrefs.SetString("backup", s);
                }
            }catch {
                if (PlayerPrefs.HasKey("backup")) {
                    // LoadCountMax is 2, so one download plus two repeats are attempted. On the
                    // third failure a notice is shown, the count goes back to 0 and the player is
                    // asked to resume. LoadCount is not reset on a successful load, so leftover
                    // retries carry over to the next load.
                    if (LoadCount >= LoadCountMax) {
                        TextEffect.Notice(TextLocalization.Language.text("reportFail"));
                        LoadCount = 0;
                        cloudDataLoadAskResume();
                        return;
                    } else {
                        LoadCount++;
                    }
                    cloudDataLoadRequest();
                    return;
                }else {
                    if (LoadCount >= LoadCountMax) {
                        TextEffect.Notice(TextLocalization.Language.text("reportFail"));
                        LoadCount = 0;
                        cloudDataLoadAskResume();
                        return;
                    } else {
                        LoadCount++;
                    }
                    cloudDataLoadRequest();
                    return;
                }
            }
        }else {
            try {
                //寄回的string傳進去先解密
                decryptedString = StringCipher.Decrypt(s);
                Data = (JSONClass)JSONNode.Parse(decryptedString);
                PxTapGameControl.DeBug("Json decryptedString : " + decryptedString);
                if (Data["saveVersion"].AsInt > 0) {
                    //解密成功代表記錄是新版
                    instance.playerID = Data["playerID"];
                    instance.playerName = Data["playerName"];
                    // The hash is rebuilt from the loaded playerID, playerName, coin and gem,
                    // concatenated with no separator. Example: "p1" + "n1" + 1500 + 20 hashes the
                    // text "p1n1150020". SaveJson builds the same text, so a change to either side
                    // must be mirrored in the other. A mismatch throws into the catch below, which
                    // falls back to the backup or retries.
                    if (Data["hash"] != EncryptionHash.Md5Sum(instance.playerID + instance.playerName + Data["coin"].AsDouble.ToString() + Data["gem"].AsInt.ToString())) {
                        throw new System.Exception();
                    }
                    PlayerPrefs.SetString("backup", s);
                }else{
                    //版本為0 是舊版資料
                    PlayerPrefs.SetString("backup", s);
                }

            }catch {
                if (PlayerPrefs.HasKey("backup")) {
                    // The backup is decrypted and also written to "data". The fallback check near
                    // the end of this method reads "data", so it sees this copy.
                    s = PlayerPrefs.GetString("backup");
                    //證明是舊版資料 並解密
                    try {
                        decryptedString = StringCipher.Decrypt(s);
                        Data = (JSONClass)JSONNode.Parse(decryptedString);
                        PlayerPrefs.SetString("data", decryptedString);
                    } catch {
                        if (LoadCount >= LoadCountMax) {
                            TextEffect.Notice(TextLocalization.Language.text("reportFail"));
                            LoadCount = 0;
                            cloudDataLoadAskResume();
                            return;
                        } else {
                            LoadCount++;
                        }
                        cloudDataLoadRequest();
                        return;
                    }
                } else {
                    if (LoadCount >= LoadCountMax) {
                        TextEffect.Notice(TextLocalization.Language.text("reportFail"));
                        LoadCount = 0;
                        cloudDataLoadAskResume();
                        return;
                    } else {
                        LoadCount++;
                    }
                    cloudDataLoadRequest();
                    return;
                }
            }
        }

        // A node missing the "lang" key compares equal to null in SimpleJSON. A save without it
        // leaves all current state untouched, though the forced save at the end still runs.
        if (Data != null && Data["lang"] != null) {
            // A server level above zero while the save reports hero level or damage at or below
            // zero is treated as a bad save. The local "data" copy is tried next, then the old
            // cloud save once, and after that a support message is sent. Nothing is applied in
            // those cases.
            if (ZallaDexLogin.GameServer.playerStats["myLv"].AsInt > 0) {
                if (Data["characterform"]["lv"].AsInt <= 0 || Data["characterform"]["dmg"].AsDouble <= 0) {
                    string s2;
                    s2 = PlayerPrefs.GetString("data");
                    PxTapGameControl.DeBug("第一階段尚未通過 , 角色等級:" + Data["characterform"]["lv"].AsInt + ", 點擊傷害:" + Data["characterform"]["dmg"].AsDouble + ", 準備使用舊資料:" + s2);
                    Data = (JSONClass)JSONNode.Parse(s2);
                    if (Data == null || Data == (string.Empty) || Data["characterform"]["lv"].AsInt <= 0 || Data["characterform"]["dmg"].AsDouble <= 0) {
                        if (Data != null && Data != (string.Empty)) {
                            PxTapGameControl.DeBug("第二階段尚未通過 , 角色等級:" + Data["characterform"]["lv"].AsInt + ", 點擊傷害:" + Data["characterform"]["dmg"].AsDouble);
                        } else {
                            PxTapGameControl.DeBug("第二階段尚未通過 , 舊資料為空");
                        }

                        // Cloudsupport is static and nothing here sets it back to false. Only the
                        // first failure in a process asks for the old save; any later one goes
                        // straight to the support message.
                        if (!Cloudsupport) {
                            Cloudsupport = true;
                            OldcloudDataLoadRequest();
                        } else {
                            ZallaDexLogin.GameServer.sendQnA(PlayerPrefs.GetString("pid") + " 玩家紀錄毀損,請協助進行記錄修復", OnQnASent);
                        }
                        return;
                    }
                }
            }

            //基本資料
            instance.playerID = Data["playerID"];
            instance.playerName = Data["playerName"];
            instance.fbID = Data["fbID"];
            instance.googleID = Data["googleID"];
            //道具
            instance.level = Data["level"].AsInt;
            instance.xp = Data["xp"].AsInt;
            instance.coin = Data["coin"].AsDouble;
            instance.credit = Data["credit"].AsInt;
            instance.gem = Data["gem"].AsInt;
            instance.TransCrystal = Data["TransCrystal"].AsDouble;
            instance.ticketC = Data["ticketC"].AsInt;
            instance.ticketG = Data["ticketG"].AsInt;
            instance.NowLevel = Data["NowLevel"].AsInt;

            // Missing values fall back to hero 0, level 1, damage 1 and spend 5.
            if (Data["characterform"]["heronumber"] != (string.Empty) && Data["characterform"]["heronumber"] != null) {
                PxTapGameControl.instance.m_Character = Data["characterform"]["heronumber"].AsInt;
            } else {
                PxTapGameControl.instance.m_Character = 0;
            }

            if (Data["characterform"]["lv"] != (string.Empty) && Data["characterform"]["lv"] != null) {
                HeroForm.instance.m_CharacterLV = Data["characterform"]["lv"].AsInt;
            } else {
                HeroForm.instance.m_CharacterLV = 1;
            }

            if (Data["characterform"]["dmg"] != (string.Empty) && Data["characterform"]["dmg"] != null) {
                HeroForm.instance.m_AttackDamage = Data["characterform"]["dmg"].AsDouble;
            } else {
                HeroForm.instance.m_AttackDamage = 1;
            }

            if (Data["characterform"]["spendcoin"] != (string.Empty) && Data["characterform"]["spendcoin"] != null) {
                HeroForm.instance.m_SpendCoin = Data["characterform"]["spendcoin"].AsDouble;
            } else {
                HeroForm.instance.m_SpendCoin = 5;
            }

            for (int i = 0; i < 6; i++) {
                instance.NewAttack[i] = Data["characterform"]["newattack" + i.ToString()] == null ? false : Data["characterform"]["newattack" + i.ToString()].AsBool;
            }
            HeroForm.instance.m_TouchAttackState = Data["characterform"]["newtouchattack"].AsInt;
            HeroForm.instance.m_SlideAttackState = Data["characterform"]["newslideattack"].AsInt;
            instance.IsKillBoss = Data["characterform"]["iskillboss"].AsBool;
            for (int i = 0; i < 6; i++) {
                HeroSkillForm.instance.m_SkillState[i] = Data["characterform"]["skill" + (i + 1) + "state"].AsInt;
                HeroSkillForm.instance.m_SkillLv[i] = Data["characterform"]["skill" + (i + 1) + "lv"].AsInt;
                HeroSkillForm.instance.m_UsageTime[i] = Data["characterform"]["skill" + (i + 1) + "cdover"];
                // A missing multiplier defaults to 1, not 0.
                HeroSkillForm.instance.m_HeroAddition[i] = (Data["characterform"]["skill" + (i + 1) + "sddition"] == null || Data["characterform"]["skill" + (i + 1) + "sddition"] == (string.Empty)) ? 1 : Data["characterform"]["skill" + (i + 1) + "sddition"].AsFloat;
            }
            OtherSkillForm.instance.m_SkillState[0] = Data["characterform"]["fs"].AsInt;
            OtherSkillForm.instance.m_SkillState[1] = Data["characterform"]["gs"].AsInt;
            OtherSkillForm.instance.m_UsageTime[0] = Data["characterform"]["fu"];
            OtherSkillForm.instance.m_UsageTime[1] = Data["characterform"]["gu"];
            HeroSkillForm.instance.m_ChangeHeroState = Data["characterform"]["changeskill"].AsInt;
            HeroSkillForm.instance.m_ChangeHeroUsageTime = Data["characterform"]["changeskillcdover"];

            PxTapGameControl.instance.m_LevelPoint = Data["characterform"]["levelpoint"].AsInt;

            instance.DailyBossHPLevel = Data["characterform"]["dbh"].AsInt;


            PxTapGameControl.instance.m_CashSkillTouchOverTime = (Data["characterform"]["cstot"] == null || Data["characterform"]["cstot"] == (string.Empty)) ? new DateTime() : Convert.ToDateTime((string)Data["characterform"]["cstot"]);
            PxTapGameControl.instance.m_DoubleRewardsOverTime = (Data["characterform"]["dbr"] == null || Data["characterform"]["dbr"] == (string.Empty)) ? new DateTime() : Convert.ToDateTime((string)Data["characterform"]["dbr"]);
            PxTapGameControl.instance.m_CashSkillPetNotDeathOverTime = (Data["characterform"]["cspndot"] == null || Data["characterform"]["cspndot"] == (string.Empty)) ? new DateTime() : Convert.ToDateTime((string)Data["characterform"]["cspndot"]);
            PxTapGameControl.instance.m_CashSkillBakemonoTonTonOverTime = (Data["characterform"]["csbttot"] == null || Data["characterform"]["csbttot"] == (string.Empty)) ? new DateTime() : Convert.ToDateTime((string)Data["characterform"]["csbttot"]);
            PxTapGameControl.instance.m_CashSkillAutoClearanceTime = (Data["characterform"]["csact"] == null || Data["characterform"]["csact"] == (string.Empty)) ? new DateTime() : Convert.ToDateTime((string)Data["characterform"]["csact"]);

            //装备
            HeroForm.m_EM3xx = Data["characterform"]["puton3"];
            HeroForm.m_EM4xx = Data["characterform"]["puton4"];

            HeroForm.m_EMAxx.Clear();
            HeroForm.m_EMAxX.Clear();
            HeroForm.m_EMAxY.Clear();
            // The count of putonA drives all three lists. putonX and putonY entries past that
            // count are ignored, and missing ones read as 0.
            for (int i = 0; i < Data["characterform"]["putonA"].Count; i++) {
                HeroForm.m_EMAxx.Add(Data["characterform"]["putonA"][i].AsInt);
                HeroForm.m_EMAxX.Add(Data["characterform"]["putonX"][i].AsFloat);
                HeroForm.m_EMAxY.Add(Data["characterform"]["putonY"][i].AsFloat);
            }

            HeroForm.m_EMCount = Data["characterform"]["putonA"].Count;

            for (int i = 0; i < EquipmentForm.instance.m_ResetTime.Length; i++) {
                if (Data["characterform"]["emlevelupcooltime" + i.ToString()] == (string.Empty) || Data["characterform"]["emlevelupcooltime" + i.ToString()] == null) {
                    EquipmentForm.instance.m_ResetTime[i] = new System.DateTime().ToString();
                } else {
                    EquipmentForm.instance.m_ResetTime[i] = Data["characterform"]["emlevelupcooltime" + i.ToString()];
                }
            }
            for (int i = 0; i < EquipmentForm.instance.m_AFPoints.Length; i++) {
                if (Data["characterform"]["AFlevelup" + i.ToString()] == (string.Empty) || Data["characterform"]["AFlevelup" + i.ToString()] == null) {
                    EquipmentForm.instance.m_AFPoints[i] = 0;
                } else {
                    EquipmentForm.instance.m_AFPoints[i] = Data["characterform"]["AFlevelup" + i.ToString()].AsInt;
                }
            }
            for (int i = 0; i < EquipmentForm.instance.m_SkillPoints.Length; i++) {
                if (Data["characterform"]["Skilllevelup" + i.ToString()] == (string.Empty) || Data["characterform"]["Skilllevelup" + i.ToString()] == null) {
                    EquipmentForm.instance.m_SkillPoints[i] = 0;
                } else {
                    EquipmentForm.instance.m_SkillPoints[i] = Data["characterform"]["Skilllevelup" + i.ToString()].AsInt;
                }
            }
            for (int i = 0; i < EquipmentForm.instance.m_EMPoints.Length; i++) {
                if (Data["characterform"]["EMlevelup" + i.ToString()] == (string.Empty) || Data["characterform"]["EMlevelup" + i.ToString()] == null) {
                    EquipmentForm.instance.m_EMPoints[i] = 0;
                } else {
                    EquipmentForm.instance.m_EMPoints[i] = Data["characterform"]["EMlevelup" + i.ToString()].AsInt;
                }
            }
            // This list is appended to without being cleared first, unlike m_SolEMAxx below.
            // Entries from a second load add to those already present.
            for (int i = 0; i < Data["characterform"]["dailynewsolem"].Count; i++) {
                string s2 = Data["characterform"]["dailynewsolem"][i];
                SoulEquipmentForm.instance.m_DailyNewEranSolEmItem.Add(s2);
            }

            SoulEquipmentForm.m_SolEMAxx.Clear();
            for (int i = 0; i < Data["characterform"]["solemsp"].Count; i++) {
                string s2 = Data["characterform"]["solemsp"][i];
                SoulEquipmentForm.m_SolEMAxx.Add(s2);
            }
            SoulEquipmentForm.m_SolEmMapCount = Data["characterform"]["solemsp"].Count;

            instance.WeekBossOverTime = (Data["characterform"]["newweekbosstime"] == null || Data["characterform"]["newweekbosstime"] == (string.Empty)) ? new DateTime() : Convert.ToDateTime((string)Data["characterform"]["newweekbosstime"]);
            instance.WeekBoss_SSRTime = (Data["characterform"]["newweekbossSSRtime"] == null || Data["characterform"]["newweekbossSSRtime"] == (string.Empty)) ? new DateTime() : Convert.ToDateTime((string)Data["characterform"]["newweekbossSSRtime"]);
            instance.WeekBoss_URTime = (Data["characterform"]["newweekbossURtime"] == null || Data["characterform"]["newweekbossURtime"] == (string.Empty)) ? new DateTime() : Convert.ToDateTime((string)Data["characterform"]["newweekbossURtime"]);
            instance.WeekBoss_LGTime = (Data["characterform"]["newweekbossLGtime"] == null || Data["characterform"]["newweekbossLGtime"] == (string.Empty)) ? new DateTime() : Convert.ToDateTime((string)Data["characterform"]["newweekbossLGtime"]);
            instance.ActivityBossOverTime = (Data["characterform"]["newactivitybosstime"] == null || Data["characterform"]["newactivitybosstime"] == (string.Empty)) ? new DateTime() : Convert.ToDateTime((string)Data["characterform"]["newactivitybosstime"]);
            instance.ActivityBoss_SSRTime = (Data["characterform"]["newactivitybossSSRtime"] == null || Data["characterform"]["newactivitybossSSRtime"] == (string.Empty)) ? new DateTime() : Convert.ToDateTime((string)Data["characterform"]["newactivitybossSSRtime"]);
            instance.ActivityBoss_URTime = (Data["characterform"]["newactivitybossURtime"] == null || Data["characterform"]["newactivitybossURtime"] == (string.Empty)) ? new DateTime() : Convert.ToDateTime((string)Data["characterform"]["newactivitybossURtime"]);
            instance.ActivityBoss_LGTime = (Data["characterform"]["newactivitybossLGtime"] == null || Data["characterform"]["newactivitybossLGtime"] == (string.Empty)) ? new DateTime() : Convert.ToDateTime((string)Data["characterform"]["newactivitybossLGtime"]);
            for (int zc = 0; zc < instance.AB_Number.Length; zc++) {
                instance.AB_Number[zc] = Data["characterform"]["newabnumber" + zc.ToString()];
            }

            instance.OfflineTime = (Data["characterform"]["offlinecoin"] == null || Data["characterform"]["offlinecoin"] == (string.Empty)) ? new DateTime() : Convert.ToDateTime((string)Data["characterform"]["offlinecoin"]);

            instance.PetAdsTime = (Data["characterform"]["petadstime"] == null || Data["characterform"]["petadstime"] == (string.Empty)) ? new DateTime() : Convert.ToDateTime((string)Data["characterform"]["petadstime"]);

            instance.isVIP = (Data["Vip"] == null || Data["Vip"] == (string.Empty)) ? 0 : Data["Vip"].AsInt;

            PxTapGameControl.instance.m_PetCount = Data["petform"]["count"].AsInt;
            for (int i = 0; i < 33; i++) {
                PetForm.instance.m_Lv[i] = Data["petform"]["lv" + i.ToString()].AsInt;
                PetForm.instance.m_SkillCount[i] = Data["petform"]["skillcount" + i.ToString()].AsInt;
                PetForm.instance.m_State[i] = Data["petform"]["state" + i.ToString()].AsInt;
                PetForm.instance.m_Evolution[i] = Data["petform"]["evo" + i.ToString()].AsInt;
                PetForm.instance.m_RebornTime[i] = Data["petform"]["reborntime" + i.ToString()];
            }
            // A missing key reads as null here, and both ids are kept as empty strings instead.
            if (instance.fbID == null) {
                instance.fbID = string.Empty;
            }
            if (instance.googleID == null) {
                instance.googleID = string.Empty;
            }
            SystemSettings.SettingData.instance.sfxVolume = Data["sound"].AsFloat;
            SystemSettings.SettingData.instance.musicVolume = Data["music"].AsFloat;
            SystemSettings.SettingData.instance.shake = Data["shake"].AsInt;
            SystemSettings.SettingData.instance.language = Data["lang"];

            SystemSettings.SettingData.instance.sensitivity = Data["sensitivity"].AsFloat;
            instance.LoadCheck = Data["characterform"]["loadcheck"].AsInt;
            instance.saveJSON = Data;
        }

        // When the response carries an error text alongside a message, the current state is saved
        // with force after whatever was applied above. This also happens when nothing was applied.
        if(err != null){
            save(true);
        }
    }

    /// <summary>
    /// Only a successful send resets the save, releases the server and reloads the "loading" scene.
    /// On error the player stays where they are.
    /// </summary>
    static void OnQnASent(string error, string message) {
        if (error == null) {
            Reset();
            ZallaDexLogin.GameServer.Release();
            TextEffect.Release();
            SceneManager.LoadScene("loading");
        }
    }

    public static void SetGameSpeed(float speed) {
        Time.timeScale = 1;
    }

    public static void Reset() {
        // The new instance runs the constructor, so hero level, damage and settings go back to
        // their defaults along with every field.
        _instance = new PXSave();
    }
}
