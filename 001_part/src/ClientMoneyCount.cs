/*
 * Pays out gold per customer from a daily budget. Init maps up to three of the player's
 * restaurants, in list order, to their per-customer profit from the day's income data. When
 * dayMoney is not zero, Init also resets the budget todayMoneyLeft, which is stored under
 * TodayMoneyLeft. CustomerEatEnd adds one payment to currentUIGold, shows it and syncs it, as long
 * as the budget covers it. GetCurrentUIGold seeds currentUIGold as the given total minus the
 * remaining budget.
 */
using System.Collections.Generic;
using UnityEngine;
using SimpleJson;

public class ClientMoneyCount : MonoBehaviour 
{
    public static ClientMoneyCount singleton;

    public int todayMoneyLeft;
    private Dictionary<int, int> restaurantSinglePay;
    private int currentUIGold;

    void Awake()
    {
        singleton = this;
    }

    void Start()
    {
        restaurantSinglePay = new Dictionary<int, int>();
        todayMoneyLeft = SelfPrefs.GetInt("TodayMoneyLeft");
    }

    public void Init(DayIncome data)
    {
        List<raltavioGameObjectRestaurant> restaurantList = raltavioGameGlobal.Singleton.Player.GetRestaurantsList();
        // With no restaurants or more than three, no entry is set, and entries from earlier calls
        // stay in the dictionary.
        if(restaurantList.Count == 1)
        {
            SetResDicData(restaurantList[0].RestaurantID,data.GetDayIncomeInfo(EDayIncome.customProfitOne));
        }
        else if(restaurantList.Count == 2)
        {
            SetResDicData(restaurantList[0].RestaurantID,data.GetDayIncomeInfo(EDayIncome.customProfitOne));
            SetResDicData(restaurantList[1].RestaurantID,data.GetDayIncomeInfo(EDayIncome.customProfitTwo));
        }
        else if(restaurantList.Count == 3)
        {
            SetResDicData(restaurantList[0].RestaurantID,data.GetDayIncomeInfo(EDayIncome.customProfitOne));
            SetResDicData(restaurantList[1].RestaurantID,data.GetDayIncomeInfo(EDayIncome.customProfitTwo));
            SetResDicData(restaurantList[2].RestaurantID,data.GetDayIncomeInfo(EDayIncome.customProfitThree));
        }
        // A dayMoney of zero keeps the stored budget, so profits can change without refilling it.
        if(data.GetDayIncomeInfo(EDayIncome.dayMoney) == 0)
        {
            return;
        }
        todayMoneyLeft = data.GetDayIncomeInfo(EDayIncome.dayMoney);
        SelfPrefs.SetInt("TodayMoneyLeft",todayMoneyLeft);
    }

    public void CustomerEatEnd(int restaurantId)
    {
        // A payment larger than the remaining budget is skipped rather than paid in part, and an
        // unknown restaurant id pays nothing.
        if(restaurantSinglePay.ContainsKey(restaurantId) && restaurantSinglePay[restaurantId] <= todayMoneyLeft)
        {
            currentUIGold += restaurantSinglePay[restaurantId];
            UIGoldAddNumControll.singleton.InitPayGold(restaurantSinglePay[restaurantId],1);
            raltavioGameGlobal.Singleton.Player.OnNetSyncOne(7, currentUIGold);
            todayMoneyLeft -= restaurantSinglePay[restaurantId];
            SelfPrefs.SetInt("TodayMoneyLeft",todayMoneyLeft);
        }
    }

    public int GetCurrentUIGold(int goldNum)
    {
        // Example: 1000 gold with 300 budget left gives 700; each payout then adds back toward the
        // total as the budget shrinks.
        currentUIGold = goldNum - todayMoneyLeft;
        return currentUIGold;
    }

    public void ChangeGoldUINum()
    {
        raltavioGameGlobal.Singleton.Player.OnNetSyncOne(7, currentUIGold);
    }

    void SetResDicData(int id,int num)
    {
        if(restaurantSinglePay.ContainsKey(id))
        {
            restaurantSinglePay[id] = num;
        }
        else
        {
            restaurantSinglePay.Add(id,num);
        }
    }

}
