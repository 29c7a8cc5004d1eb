/*
 * Runs the weekly money cycle on system time steps. It counts minutes up to the week length, then
 * charges each recruit's weekly cost, charges the boss's cut and checks the player's balance. A
 * negative balance ends the game with the boss's dialog; otherwise the shady book opens and the
 * boss announces next week's demand.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Heist
{
    public class WeeklyExpenses : Manager<WeeklyExpenses>, ITimeAction
    {
        int requiredMinutes;
        int timeWhenCountdownShouldStart;
        int currentMinute;

        float bossCut;
        float moneyBeforeCut;

        private void Start()
        {
            requiredMinutes = 3600;
            timeWhenCountdownShouldStart = 3000;
            currentMinute = 0;

            bossCut = 0;

            moneyBeforeCut = 0;
            // The 3600 above is replaced by the week length from PrepLogic.
            requiredMinutes = Manager<PrepLogic>.Instance.weekLenght;
            Manager<PrepLogic>.Instance.AddSystemTimeDependentAction(this);
        }

        public bool TimeStep()
        {
            currentMinute++;

            if (currentMinute > timeWhenCountdownShouldStart)
            {
                List<Recruit> roster = Manager<RecruitController>.Instance.PlayerRoster;
                if (roster.Count != 0)
                {
                    int totalCost = 0;
                    foreach (Recruit recruit in roster)
                    {
                        totalCost = (int)recruit.WeeklyCost;
                    }
                }
            }

            if (currentMinute == requiredMinutes)
            {
                currentMinute = 0;
                List<Recruit> roster = Manager<RecruitController>.Instance.PlayerRoster;
                if (roster.Count != 0)
                {
                    foreach (Recruit recruit in roster)
                    {
                        Manager<PlayerAccountant>.Instance.AddExpense(PlayerAccountant.ExpenseTypes.RecruitMaintenance, (int)recruit.WeeklyCost);
                    }
                }
                // Read after the maintenance expenses and before the boss take; the game-over
                // dialog quotes it.
                moneyBeforeCut = Manager<PlayerResources>.Instance.GetMoney();
                Manager<PlayerAccountant>.Instance.AddExpense(PlayerAccountant.ExpenseTypes.BossTake, (int)CalculateBossCut());
                CheckIfAccountIsInMinusAtWeeksEnd();
            }

            return false;
        }

        /// <summary>
        /// Adds a fixed 250 for period 0. Then, for each later period i up to CurrentPeriod, it
        /// adds period i-1's first income value times 10% plus 10% per step, capped at 65% from i =
        /// 7. Example: CurrentPeriod 2 with incomes 1000 and 2000 gives 250 + 100 + 400 = 750. The
        /// result is also kept in bossCut for the dialog.
        /// </summary>
        public float CalculateBossCut()
        {
            bossCut = 0;
            float percentCut = 0f;
            for (int i = 0; i < (Manager<PrepLogic>.Instance.CurrentPeriod + 1); i++) {
                // The boss first cut is a fixed cost
                if (i == 0)
                {
                    bossCut += 250;
                }
                else
                {
                    int[] periodIncome = Manager<PlayerAccountant>.Instance.GetIncomeFromPeriod(i - 1);
                    percentCut = 0.1f + 0.1f * (i - 1);
                    if(percentCut >= 0.65f)
                    {
                        percentCut = 0.65f;
                    }
                    bossCut += (periodIncome[0] * percentCut);
                }
            }

            return bossCut;
        }

        void CheckIfAccountIsInMinusAtWeeksEnd()
        {
            string endDialog = string.Empty;
            bool gameOver = false;
            // This runs before the balance check, so the CurrentPeriod read in the else branch and
            // in CalculateBossCut is the value after the move.
            Manager<PrepLogic>.Instance.MoveWeekForward();
            if (Manager<PlayerResources>.Instance.GetMoney() < 0)
            {
                // bossCut still holds the value charged in TimeStep, since nothing recalculates it
                // on this branch.
                endDialog = moneyBeforeCut + ", that’s all you got?!" +
                    "I asked for "+ (int)bossCut +
                    "! Well, I told you there were no second chances. " +
                    "You’re done, kid.";
                gameOver = true;
            }
            else
            {
                Manager<ShadyBook>.Instance.OpenShadyBook();
                endDialog = "You only made " + Manager<PlayerAccountant>.Instance.GetIncomeFromPeriod(
                        Manager<PrepLogic>.Instance.CurrentPeriod - 1)[0] + "? Well, it’ll be enough this week, " +
                    "but next week I’ll be back. " +
                    "And I’ll want " + ((int)CalculateBossCut()) + "!";
            }
            Manager<Tutorial>.Instance.ShowBossWithText(endDialog, gameOver);
        }
    }
}
