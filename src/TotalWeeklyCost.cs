/*
 * Shows the player's weekly outgoings. Each frame it sums every roster recruit's WeeklyCost plus
 * the boss cut from WeeklyExpenses, writes the floored total into the attached Text, and refreshes
 * the linked MoneyText when one is set.
 */
using System.Collections.Generic;
using System;
using Heist;

using UnityEngine;
using UnityEngine.UI;
public class TotalWeeklyCost : Manager<TotalWeeklyCost> {
    [Header("UI")]
    Text text;
    public GameObject moneyObj;
    MoneyText moneyText;
    List<Recruit> alive;

    public float total;
    void Start() {
        total = 0;
        alive = new List<Recruit>();

        InitiateUIElements();
    }
    void Update() {
        // Re-fetches the UI parts if they are missing; moneyText is only set when moneyObj is
        // assigned, and without it only the total is shown.
        if (text == null || moneyObj == null) {
            InitiateUIElements();
        }
        if (moneyText != null) {
            moneyText.UpdateMoney();
        }
        // Flooring before the cast drops the fraction, so a total of 152.9 is shown as 152.
        text.text = ((int)Math.Floor(CalculateTotalCost())).ToString();
    }
    public float CalculateTotalCost() {
        float total = 0;
        total = CalculateWeeklyRecruitCost(total);
        total += WeeklyExpenses.Instance.CalculateBossCut();
        return total;
    }
    
    /// <summary>
    /// Adds onto the running sum passed in rather than starting from zero; an empty roster returns
    /// that sum unchanged.
    /// </summary>
    static float CalculateWeeklyRecruitCost(float totalCost) {
        List<Recruit> roster = RecruitController.Instance.PlayerRoster;
        if(roster.Count != 0) {
            foreach(Recruit r in roster) {
                totalCost += r.WeeklyCost;
            }
        }
        return totalCost;
    }
    void InitiateUIElements() {
        text = GetComponent<Text>();
        if (moneyObj != null) {
            moneyText = moneyObj.GetComponent<MoneyText>();
        }
    }
}
