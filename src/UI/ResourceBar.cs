/*
 * Fills the top bar with money, the in-game date and time, and the time-speed indicator. Callers
 * push money and date in, and the speed arrows are read again from PrepLogic every frame.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

namespace Heist.UI
{
    public class ResourceBar : MonoBehaviour
    {
        [SerializeField] private Text moneyField;
        [SerializeField] private Text dateField;
        [SerializeField] private Text speed1;
        [SerializeField] private Text speed2;
        [SerializeField] private Text speed3;
        [SerializeField] private string dateTimeSeperator;

        [SerializeField] private IntValueUpdatedEvent onMoneyChanged;

        private Color solidArrow = new Color(1, 1, 1, 1);
        private Color fadedArrow = new Color(1, 1, 1, 0.25f);

        private void Update()
        {
            UpdateSpeed();
        }

        public void UpdateMoneyDisplay(int money)
        {
            moneyField.text = money.ToString();
            if (onMoneyChanged != null)
            {
                // Passes the same amount on to listeners after the text is set.
                onMoneyChanged.Invoke(money);
            }
        }

        public void UpdateDateDisplay(DateTime gameTime)
        {
            // Uses a 24-hour clock, so on day 3 of week 2 the field reads, e.g., "14:05 / 3 / Week
            // 2".
            string time = gameTime.ToString("HH:mm");

            string day = Manager<PrepLogic>.Instance.currentDay.ToString();
            string week = Manager<PrepLogic>.Instance.weeks.ToString();
            dateField.text = time + " / " + day + " / Week " + week;
        }

        public void UpdateSpeed()
        {
            // Speeds 1, 5 and 10 light one, two or three arrows and fade the rest, and any other
            // value leaves the arrows as they were.
            switch (Manager<PrepLogic>.Instance.currentTimeSpeed)
            {
                case 1:
                    speed1.GetComponent<Text>().color = solidArrow;
                    speed2.GetComponent<Text>().color = fadedArrow;
                    speed3.GetComponent<Text>().color = fadedArrow;
                    break;
                case 5:
                    speed1.GetComponent<Text>().color = solidArrow;
                    speed2.GetComponent<Text>().color = solidArrow;
                    speed3.GetComponent<Text>().color = fadedArrow;
                    break;
                case 10:
                    speed1.GetComponent<Text>().color = solidArrow;
                    speed2.GetComponent<Text>().color = solidArrow;
                    speed3.GetComponent<Text>().color = solidArrow;
                    break;
            }
        }
    }
}
