/*
 * Shows the player's reputation title in a UI Text and pulses its size each time the title
 * changes. Start fills the rank table and records the starting scale, so it must run before
 * UpdateRepTitle. UpdateRepTitle swaps the text and schedules RunAnimation on every fixed
 * timestep, and RunAnimation cancels itself once the scale falls below the recorded size.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Heist
{
    public class PlayerTitles : Manager<PlayerTitles>
    {

        string currentTitle;
        Text title;
        /// <summary>
        /// Rank numbers 1 through 10 map to titles, and any other key makes UpdateRepTitle throw
        /// KeyNotFoundException.
        /// </summary>
        public Dictionary<int, string> RepTitles = new Dictionary<int, string>();
        int timesToRun = 45;
        float increaseAmount = .03f;
        int lastFramesRep;
        Vector3 initialSize;
        RectTransform rect;
        int currentTime;

        // Use this for initialization
        void Start()
        {
            RepTitles.Add(1, "Crook");
            RepTitles.Add(2, "Neighbourhood Menace");
            RepTitles.Add(3, "Known Criminal");
            RepTitles.Add(4, "Wanted Criminal");
            RepTitles.Add(5, "Most Wanted");
            RepTitles.Add(6, "Ringleader");
            RepTitles.Add(7, "Underboss");
            RepTitles.Add(8, "Crime Boss");
            RepTitles.Add(9, "Kingpin");
            RepTitles.Add(10, "Mastermind");
            title = gameObject.GetComponent<Text>();
            currentTitle = RepTitles[1];
            title.text = currentTitle;
            rect = GetComponent<RectTransform>();
            initialSize = rect.localScale;
        }

        public void UpdateRepTitle(int newRepTitle)
        {
            title.text = RepTitles[newRepTitle];
            InvokeRepeating("RunAnimation", Time.fixedDeltaTime, Time.fixedDeltaTime);
        }

        void RunAnimation()
        {
            if(initialSize.x > rect.localScale.x)
            {
                CancelInvoke("RunAnimation");
                // Sets the exact starting scale again, because the repeated percentage steps end
                // just under it.
                rect.localScale = initialSize;
                currentTime = 0;
                return;
            }
            // 45 / 2 is 22 in integer division, so ticks 0 to 21 grow the scale by 3% each (about
            // 1.03^22 ≈ 1.92 times). Later ticks shrink it by 3% each, and after roughly 22 of
            // them it falls below the initial size.
            if (currentTime < timesToRun / 2)
            {
                rect.localScale += rect.localScale * increaseAmount;
            }
            else
            {
                rect.localScale -= rect.localScale * increaseAmount;
            }
            // Pins the element's y to the screen height minus half its height, e.g. 1080 - 60 / 2
            // = 1050.
            float newY = Screen.height - (rect.sizeDelta.y / 2);
            rect.position = new Vector3(rect.position.x, newY, rect.position.z);
            currentTime++;
        }
    }
}
