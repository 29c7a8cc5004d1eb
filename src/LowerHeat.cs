/*
 * Registers itself as a time-dependent action and, every requiredMinutes steps, lowers the heat of
 * every recruit on the player's roster by one.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Heist
{
    public class LowerHeat : MonoBehaviour, ITimeAction
    {
        int currentMinute;
        int requiredMinutes = 80;

        void Start()
        {
            if (Manager<PrepLogic>.Instance.isTimeStepsContinues)
            {
                // In continuous time-step mode the interval grows from 80 to 4800 steps.
                requiredMinutes *= 60; 
            }
            Manager<PrepLogic>.Instance.AddTimeDependentAction(this);
        }

        public bool TimeStep()
        {

            currentMinute++;
            if (currentMinute == requiredMinutes)
            {
                // Heat is clamped at 0, so a recruit already at 0 stays there.
                currentMinute = 0;
                List<Recruit> roster = Manager<RecruitController>.Instance.PlayerRoster;
                if (roster.Count != 0)
                {
                    foreach(Recruit recruit in roster)
                    {
                        recruit.ChangeHeat(-1);
                    }
                }
            }

            return false;
        }
    }
}
