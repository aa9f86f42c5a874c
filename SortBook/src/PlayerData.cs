/*
 * Serializable save record holding progress, money, tutorial flags and decoration counts, with
 * small helpers to change or query them.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerData
{
    public int CurDay;
    public int CurDayLevel;
    public int Money;
    public bool RemoveAd;
    public bool FinishTut;
    public bool FinishUpgradeTut;
    public int DecorationAmount;
    public int RwdDecorationAmount;
    public List<int> RwdDecorationIDs;

    public void UpgradeDeco()
    {
        DecorationAmount++;
    }
    public void UpgradeRwdDeco()
    {
        RwdDecorationAmount++;
    }

    /// <summary>
    /// Returns the JSON of a fresh PlayerData in which only CurDay and CurDayLevel are set to 1.
    /// </summary>
    public string DefaultString()
    {
        PlayerData data = new()
        {
            CurDay = 1,
            CurDayLevel = 1,
        };
        RemoveAd = false;
        FinishTut = false;
        FinishUpgradeTut = false;
        DecorationAmount = 0;
        RwdDecorationAmount = 0;
        data.Money = 0;
        RwdDecorationIDs = new();
        return JsonUtility.ToJson(data);
    }
    public bool IfUnlockedFurniture(int iD)
    {
        // An empty list answers false without a lookup; Contains throws if RwdDecorationIDs is
        // null.
        if (RwdDecorationIDs.Count == 0) return false;
        else return RwdDecorationIDs.Contains(iD);
    }
    public void SaveRwdDeco(int id)
    {
        RwdDecorationIDs.Add(id);
    }



    public int GetMoney()
    {
        return Money;
    }

    public void AddMoney(int v)
    {
        Money += v;
    }

    /// <summary>
    /// When the balance is too low, nothing is deducted and no error is reported; use EnoughMoney
    /// to check first.
    /// </summary>
    public void DeductMoney(int cost)
    {
        if(Money >= cost)
        {
            Money -= cost;
        }
    }

    public bool EnoughMoney(int cost)
    {
        return Money >= cost;
    }

    internal int YesterDay()
    {
        // On day 1 this returns 0.
        return CurDay -1;
    }

    public void FinishedBubbelTut()
    {
        FinishTut = true;
    }

    public void FinishedUpgradeTut()
    {
        FinishUpgradeTut = true;
    }
    public bool IfFinishedTut()
    {
        // The tutorial counts as finished only when both the bubble tutorial and the upgrade
        // tutorial are done.
        return FinishTut && FinishUpgradeTut;
    }
}
