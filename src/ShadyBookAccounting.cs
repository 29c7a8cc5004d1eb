/*
 * Fills the book's accounting page with money figures from PlayerResources, PlayerAccountant and
 * TotalWeeklyCost. Initiate must run first to find the panel. OpenAccounting shows the panel,
 * writes the current money and next week's cost, and breaks down the last finished period;
 * CloseAccounting hides it. UpdateColumn writes one week into one of three columns.
 */
using System.Collections.Generic;
using Heist.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Heist
{
    public class ShadyBookAccounting : Manager<ShadyBookAccounting>
    {
        [SerializeField]
        private Text incomeText;
        [SerializeField]
        private Text expensesTotal;
        [SerializeField]
        private Text signOn;
        [SerializeField]
        private Text maintenance;
        [SerializeField]
        private Text bossCut;
        [SerializeField]
        private Text subTotal;
        [SerializeField]
        private Transform income;
        [SerializeField]
        private Transform moneyNeeded;

        private GameObject accountingPanel;
        /// <summary>
        /// UpdateColumn writes rows 0 to 6 of a column, so each inner array needs seven Text
        /// entries, and the matching columnHeads entry must be set before it runs.
        /// </summary>
        private Text[][] columns = new Text[3][];
        private GameObject[] columnHeads = new GameObject[3];

        public void Initiate()
        {
            accountingPanel = transform.Find("ShadybookIndependentGraphics/InfoBackground/AccountingGraphics").gameObject;
        }

        /// <summary>
        /// Rows hold total income, its two parts, total expenses, their two parts, and net.
        /// Example: income [300, 200] and expenses [100, 450] show 500, 550 and a red -50.
        /// </summary>
        private void UpdateColumn(int column, int week)
        {
            columnHeads[column].SetActive(true);
            Debug.Log("showing requested week: " + week + " in column: " + column);
            int[] income = Manager<PlayerAccountant>.Instance.GetIncomeFromPeriod(week);
            columns[column][0].text = "<color=green>" + (income[0] + income[1]).ToString() + "</color>";
            columns[column][1].text = income[0].ToString();
            columns[column][2].text = income[1].ToString();
            int[] expenses = Manager<PlayerAccountant>.Instance.GetExpenseFromPeriod(week);
            columns[column][3].text = "<color=red>" + (expenses[0] + expenses[1]).ToString() + "</color>";
            columns[column][4].text = expenses[0].ToString();
            columns[column][5].text = expenses[1].ToString();
            int subTotal = income[0] + income[1] - expenses[0] - expenses[1];

            if (subTotal < 0)
            {
                columns[column][6].text = "<color=red>" + subTotal.ToString() + "</color>";
            }
            else
            {
                columns[column][6].text = "<color=green>" + subTotal.ToString() + "</color>";
            }
        }

        /// <summary>
        /// The weekly cost is cast to int, which truncates, so 1234.9 shows as $1234.
        /// </summary>
        private void UpdateCurrentMoney()
        {
            income.GetComponent<Text>().text = "Current money: $" + Manager<PlayerResources>.Instance.GetMoney();
            // lets iterate the crew pay and get that info too.
            float recruitmentCost = 0;
            List<Recruit> playerRoster = Manager<RecruitController>.Instance.PlayerRoster;
            if (playerRoster.Count > 0)
            {
                foreach (Recruit recruit in playerRoster)
                {
                    recruitmentCost = recruitmentCost + recruit.WeeklyCost;
                }
            }
            moneyNeeded.GetComponent<Text>().text = "Cost next week: $" + (int)Manager<TotalWeeklyCost>.Instance.CalculateTotalCost();
        }

        public void OpenAccounting()
        {
            accountingPanel.SetActive(true);
            UpdateCurrentMoney();
            UpdateAccounts();
        }

        /// <summary>
        /// Shows the period before CurrentPeriod. While CurrentPeriod is 0 nothing is fetched, and
        /// the zero-filled arrays show 0 everywhere. Expense slots 0, 1 and 2 are sign-on,
        /// maintenance and boss cut; only income slot 0 is used.
        /// </summary>
        private void UpdateAccounts()
        {
            int[] income = new int[1];
            if (Manager<PrepLogic>.Instance.CurrentPeriod - 1 >= 0)
            {
                income = Manager<PlayerAccountant>.Instance.GetIncomeFromPeriod(Manager<PrepLogic>.Instance.CurrentPeriod - 1);
            }
            int[] expenses = new int[3];

            if (Manager<PrepLogic>.Instance.CurrentPeriod - 1 >= 0)
            {
                expenses = Manager<PlayerAccountant>.Instance.GetExpenseFromPeriod(Manager<PrepLogic>.Instance.CurrentPeriod - 1);
            }
            incomeText.text = "<color=green>" + income[0].ToString() + "</color>";
            expensesTotal.text = "<color=red>" + (expenses[0] + expenses[1] + expenses[2]).ToString() + "</color>";
            signOn.text = expenses[0].ToString();
            maintenance.text = expenses[1].ToString();
            bossCut.text = expenses[2].ToString();
            // Example: income 1000 and expenses 200, 300 and 600 give -100, shown in red.
            int total = income[0] - expenses[0] - expenses[1] - expenses[2];
            if (total < 0)
            {
                subTotal.text = "<color=red>" + total.ToString() + "</color>";
            }
            else
            {
                subTotal.text = "<color=green>" + total.ToString() + "</color>";
            }
        }

        public void CloseAccounting()
        {
            accountingPanel.SetActive(false);
        }

        /// <summary>
        /// Refreshes only the current-money and next-week-cost lines.
        /// </summary>
        private void Showcolumns()
        {
            UpdateCurrentMoney();
        }
    }
}
