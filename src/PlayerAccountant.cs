/*
 * Records money earned and spent in each time period and passes every amount on to PlayerResources
 * as a change to the player's money. Each period is one int array per list, indexed by an
 * IncomeTypes or ExpenseTypes value; Start creates period 0 and NextTimePeriod appends the next
 * one. AddIncome and AddExpense write into the array at PrepLogic's CurrentPeriod, so
 * NextTimePeriod must be called once each time that period advances, or the index runs past the
 * end of the list. The totals sum across every recorded period.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Heist
{
    public class PlayerAccountant : Manager<PlayerAccountant>
    {
        /// <summary>
        /// There is one array per period, and its length is the number of enum members, so a member
        /// added to IncomeTypes or ExpenseTypes widens new arrays automatically.
        /// </summary>
        private List<int[]> incomeOverTime = new List<int[]>();
        private List<int[]> expensesOverTime = new List<int[]>();

        public enum ExpenseTypes
        {
            RecruitSignOn,
            RecruitMaintenance,
            BossTake
        }

        public enum IncomeTypes
        {
            Robbings,
            Bonus,
        }

        private void Start()
        {
            incomeOverTime.Add(new int[System.Enum.GetNames(typeof(IncomeTypes)).Length]);
            expensesOverTime.Add(new int[System.Enum.GetNames(typeof(ExpenseTypes)).Length]);
        }

        public void AddIncome(IncomeTypes type, int amount)
        {
            // The income is recorded before ChangeMoney runs, which matters because
            // PlayerResources recomputes reputation from GetTotalIncome inside ChangeMoney.
            incomeOverTime[PrepLogic.Instance.CurrentPeriod][(int)type] += amount;
            PlayerResources.Instance.ChangeMoney(amount);
        }
        public void AddExpense(ExpenseTypes type, int amount)
        {
            expensesOverTime[PrepLogic.Instance.CurrentPeriod][(int)type] += amount;
            // Expenses are stored as positive amounts and subtracted from money, so a negative
            // amount adds money.
            PlayerResources.Instance.ChangeMoney(-amount);
        }
        public void NextTimePeriod()
        {
            incomeOverTime.Add(new int[System.Enum.GetNames(typeof(IncomeTypes)).Length]);
            expensesOverTime.Add(new int[System.Enum.GetNames(typeof(ExpenseTypes)).Length]);
        }

        /// <summary>
        /// Returns the incomes of a given time period, if out of scope, returns null
        /// </summary>
        /// <param name="period"></param>
        /// <returns></returns>
        public int[] GetIncomeFromPeriod(int period)
        {
            // Only the upper bound is checked; a negative period reaches the List indexer, which
            // throws.
            if (period < incomeOverTime.Count)
            {
                return incomeOverTime[period];
            }
            Debug.Log("Period outside of scope");
            return null;
        }

        /// <summary>
        /// Returns the expenses of a given time period, if out of scope, returns null
        /// </summary>
        /// <param name="period"></param>
        /// <returns></returns>
        public int[] GetExpenseFromPeriod(int period)
        {
            if (period < expensesOverTime.Count)
            {
                return expensesOverTime[period];
            }
            Debug.Log("Period outside of scope");
            return null;
        }

        /// <summary>
        /// Returns the incomes of the current time period
        /// </summary>
        /// <returns></returns>
        public int[] GetIncomeFromPeriod()
        {
            return incomeOverTime[incomeOverTime.Count-1];
        }

        /// <summary>
        /// Returns the expenses of the current time period
        /// </summary>
        /// <returns></returns>
        public int[] GetExpenseFromPeriod()
        {
            return expensesOverTime[expensesOverTime.Count - 1];
        }

        public int GetTotalIncome()
        {
            int value = 0;
            for (int i = 0; i < incomeOverTime.Count; i++)
            {
                foreach (var item in incomeOverTime[i])
                {
                    value += item;
                }
            }
            return value;
        }
        /// <summary>
        /// Sums the boss's take over all periods.
        /// </summary>
        public float GetTotalBossCost()
        {
            int value = 0;

            for (int i = 0; i < expensesOverTime.Count; i++)
            {
                // Only the BossTake column is summed: boss takes of 100 and 50 in two periods give
                // 150, returned as a float.
                value += expensesOverTime[i][(int)ExpenseTypes.BossTake];
            }

            return value;
        }

        public int GetTotalExpense()
        {
            int value = 0;
            for (int i = 0; i < expensesOverTime.Count; i++)
            {
                foreach (var item in expensesOverTime[i])
                {
                    value += item;
                }
            }

            return value;
        }
    }
}
