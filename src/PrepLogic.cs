/*
 * Runs the game clock from FixedUpdate and passes each simulated minute on to registered
 * ITimeAction objects. On each physics tick one of three things happens: the clock advances in the
 * mode chosen by isTimeStepsContinues, or, during the tutorial, only system actions are stepped,
 * or, while isPaused is set (ShadyBook sets it while open), nothing happens. Every simulated
 * minute goes through SendMinuteDoneCommand. It steps both action lists, drops the finished
 * actions and then merges in the actions queued by the Add methods. In continuous mode only
 * minutes and weeks change; otherwise seconds carry into minutes, hours, days, weekdays and weeks,
 * and onTimeChanged receives GameTime on every tick.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Heist
{
    /// <summary>
    /// Goes through seconds, minutes, hours, days, weeks
    /// </summary>
    public class PrepLogic : Manager<PrepLogic>
    {
        /// <summary>
        /// Changes only in the non-continuous mode, where it counts toward 60 by currentTimeSpeed
        /// per tick and is rounded to a multiple of ten when the speed is raised.
        /// </summary>
        public int seconds;
        /// <summary>
        /// In continuous mode this counts minutes since the week began, up to weekLenght; otherwise
        /// it runs 0 to 59 within the hour.
        /// </summary>
        public int minutes;
        /// <summary>
        /// SUN must stay the last value, because MoveTimeForward wraps to MON and counts a new week
        /// only when currentDay is not below SUN.
        /// </summary>
        public enum DaysOfWeek
        {
            MON,
            TUE,
            WED,
            THU,
            FRI,
            SAT,
            SUN
        }
        /// <summary>
        /// Advanced at each midnight, in the non-continuous mode only.
        /// </summary>
        public DaysOfWeek currentDay;
        int currentPeriod;
        /// <summary>
        /// The setter ignores the assigned value and adds one, so MoveWeekForward's CurrentPeriod =
        /// 0 moves period 2 to 3. ShadyBookAccounting reads CurrentPeriod - 1 as the last finished
        /// period.
        /// </summary>
        public int CurrentPeriod { get { return currentPeriod; } set { currentPeriod++; } }

        /// <summary>
        /// The clock starts at noon on day 1; days is 1-based and GameTime subtracts one from it.
        /// </summary>
        int hours = 12;
        int days = 1;
        public int weeks = 1;
        /// <summary>
        /// Direct Mark up constants in minuite to hours and days and weeks:
        /// 1 Minute == 60 seconds
        /// 1 Hour == 60 min
        /// 1 Day == 24 Hour
        /// 1 Week == 7 Days
        /// </summary>
        #region Target Times
        int timeStep = 1;
        /// <summary>
        /// Seconds added per tick (times timeStep) in the non-continuous mode; SetCurrentTimeStage
        /// sets it to 1, 5 or 10.
        /// </summary>
        public int currentTimeSpeed = 1;
        #endregion
        /// <summary>
        /// In continuous mode onAwake converts this to minutes, 168 hours × 60 = 10080, and the
        /// week rolls over once minutes reaches it.
        /// </summary>
        [HideInInspector]
        public int weekLenght = 168;
        /// <summary>
        /// While true, FixedUpdate never advances the clock; onAwake clears it when
        /// OptionFlags.provideTutorial is false.
        /// </summary>
        public bool isTutorial = true;

        /// <summary>
        /// Invoked with GameTime after every tick of the non-continuous mode, not only when the
        /// minute changes.
        /// </summary>
        [SerializeField]
        TimeEvent onTimeChanged;
        public enum TimeStages
        {
            Normal,
            Fast,
            Fastest
        }
        /// <summary>
        /// Changed only through SetCurrentTimeStage and starts as Normal, the enum's zero value.
        /// </summary>
        TimeStages currentTimeStage;
        /// <summary>
        /// Cycles 0 to 4 in continuous mode; the fifth tick of each cycle adds no ordinary minute
        /// and instead carries the extra minutes of the faster stages.
        /// </summary>
        int currentTimeStep = 0;
        public bool isTimeStepsContinues = true;


        /// <summary>
        /// Current actions are stepped only once per game minute, while system actions are also
        /// stepped on every tick during the tutorial.
        /// </summary>
        List<ITimeAction> currentTimeActions = new List<ITimeAction>();
        private List<ITimeAction> systemTimeActions = new List<ITimeAction>();
        /// <summary>
        /// The Add methods queue actions here, not in the live lists, so registering from inside a
        /// TimeStep never changes a list that is being enumerated. Queued actions join the live
        /// lists at the end of the next SendMinuteDoneCommand, so their first step comes one minute
        /// later.
        /// </summary>
        private List<ITimeAction> waitcurrentTimeActions = new List<ITimeAction>();
        private List<ITimeAction> waitsystemTimeActions = new List<ITimeAction>();
        /// <summary>
        /// When true, FixedUpdate does nothing, so neither the clock nor any action moves.
        /// </summary>
        public bool isPaused { get; set; }

        /// <summary>
        /// Example: days 3, hours 14, minutes 5, seconds 0 gives 3 January 1990, 14:05:00.
        /// </summary>
        public System.DateTime GameTime
        {
            get
            {
                // Day 1 is the 1st of January 1990; later days run on past the end of the month.
                return new System.DateTime(1990, 1, 1, hours, minutes, seconds).AddDays(days - 1);
            }
        }

        /// <summary>
        /// Runs the base setup first. weekLenght is reset to 168 before multiplying, so the minute
        /// conversion cannot compound.
        /// </summary>
        protected override void onAwake()
        {
            base.onAwake();
            if (!OptionFlags.provideTutorial)
            {
                isTutorial = false;
            }
            if (isTimeStepsContinues == true)
            {
                weekLenght = 168;
                weekLenght = weekLenght * 60;
            }
        }

        /// <summary>
        /// Tutorial and not paused steps only system actions, with the clock frozen; outside the
        /// tutorial and not paused the clock advances; when paused, nothing runs.
        /// </summary>
        private void FixedUpdate()
        {
            if (isTutorial && !isPaused)
            {
                UpdateSystemEvents();
            }
            else if(!isPaused)
            {
                MoveTimeForward();
            }

        }

        /// <summary>
        /// For UI events that pass an int: 0, 1 and 2 map to Normal, Fast and Fastest, and any
        /// other value matches no case and changes nothing.
        /// </summary>
        public void SetCurrentTimeStage(int nextState)
        {
            SetCurrentTimeStage((TimeStages)nextState);
        }
        /// <summary>
        /// In the non-continuous mode Fast and Fastest round seconds to the nearest ten, for
        /// example 37 becomes 40, so steps of 5 or 10 land on 60. The continuous mode reads only
        /// currentTimeStage, not the speed.
        /// </summary>
        public void SetCurrentTimeStage(TimeStages nextState)
        {
            switch (nextState)
            {
                case TimeStages.Normal:
                    currentTimeStage = TimeStages.Normal;
                    currentTimeSpeed = 1;
                    break;
                case TimeStages.Fast:
                    currentTimeSpeed = 5;
                    seconds = (Mathf.RoundToInt(((float)seconds / 10)) * 10);
                    currentTimeStage = TimeStages.Fast;

                    break;
                case TimeStages.Fastest:
                    currentTimeSpeed = 10;
                    seconds = Mathf.RoundToInt(((float)seconds / 10)) * 10;
                    currentTimeStage = TimeStages.Fastest;
                    break;
            }
        }

        /// <summary>
        /// In continuous mode a five-tick cycle adds 4 minutes at Normal, 6 at Fast (4 plus 2) and
        /// 13 at Fastest (4 plus 2 plus 7). Each minute calls SendMinuteDoneCommand separately.
        /// </summary>
        void MoveTimeForward()
        {
            if (isTimeStepsContinues == true)
            {
                // Checked before this tick's minutes are added, so minutes can pass weekLenght by
                // a few before the next tick sets it to 0, and that excess is dropped.
                if (minutes >= weekLenght)
                {
                    weeks++;
                    minutes = 0;
                }
                if (currentTimeStep == 4)
                {
                    if (currentTimeStage != TimeStages.Normal)
                    {
                        // Go one step normal speed
                        minutes++;
                        SendMinuteDoneCommand();

                        // Go one step normal speed
                        minutes++;
                        SendMinuteDoneCommand();
                        if (currentTimeStage == TimeStages.Fastest)
                        {
                            for (int i = 0; i < 7; i++)
                            {
                                minutes++;
                                SendMinuteDoneCommand();
                            }
                        }

                    }
                }
                // Steps 0 to 3 each add one minute; step 4 only resets the counter, which makes
                // the cycle five ticks long.
                if (currentTimeStep < 4)
                {
                    minutes++;
                    SendMinuteDoneCommand();
                    currentTimeStep++;
                }
                else
                {
                    currentTimeStep = 0;
                }
            }
            else
            {
                seconds += timeStep * currentTimeSpeed;
            Debug.Log("Doing what i Shouldn't");
            if (seconds >= 60)
            {
                // Seconds are set to 0, not reduced by 60, so anything over 60 is dropped: from 55
                // at speed 10 the clock reaches 65 and restarts at 0.
                seconds = 0;
                minutes++;
                SendMinuteDoneCommand();

                if (minutes == 60)
                {
                    minutes = 0;
                    hours++;
                    if (hours == 24)
                    {
                        hours = 0;
                        days++;
                        if (currentDay < DaysOfWeek.SUN)
                        {
                            currentDay++;
                        }
                        else
                        {
                            weeks++;
                            currentDay = DaysOfWeek.MON;
                        }
                    }
                }
            }

                // Only this branch reports GameTime, because here hours, minutes and seconds are
                // carried back into range before it is built.
                if (onTimeChanged != null)
                    onTimeChanged.Invoke(GameTime);
            }

        }

        /// <summary>
        /// Not called by the clock in this class. The assignment advances the period by one through
        /// the setter before the accountant and the recruitment roster move on.
        /// </summary>
        public void MoveWeekForward()
        {
            CurrentPeriod = 0;
            Manager<PlayerAccountant>.Instance.NextTimePeriod();
            Manager<ShadyBookRecruitment>.Instance.CreatePlayerRepLocalRoster();
        }


        /// <summary>
        /// The point being that i can batch process per minute basis of tasks signed up for
        /// </summary>
        private void SendMinuteDoneCommand()
        {
            // Each registered action gets one TimeStep per game minute. Finished ones leave the
            // list they were registered in.
            if (currentTimeActions.Count != 0 || systemTimeActions.Count != 0)
            {
                // Finished actions are collected and removed only after both loops, because
                // removing from a List<T> inside its foreach throws InvalidOperationException.
                List<ITimeAction> finishedActions = new List<ITimeAction>();
                foreach (ITimeAction currentTimeAction in currentTimeActions)
                {
                    if (currentTimeAction.TimeStep() == true)
                    {
                        finishedActions.Add(currentTimeAction);
                    }
                }
                foreach (ITimeAction currentTimeAction in systemTimeActions)
                {
                    if (currentTimeAction.TimeStep() == true)
                    {
                        finishedActions.Add(currentTimeAction);
                    }
                }
                if (finishedActions.Count != 0)
                {
                    foreach (ITimeAction finishedAction in finishedActions)
                    {
                        // The finished list mixes both lists, so each entry is removed from both;
                        // Remove on a list without the entry just returns false.
                        currentTimeActions.Remove(finishedAction);
                        systemTimeActions.Remove(finishedAction);
                    }
                }

            }

            // The merge runs after stepping, even when both live lists were empty, so actions
            // queued during this minute are stepped from the next one.
            if (waitcurrentTimeActions.Count != 0)
            {
                foreach (ITimeAction waitCurrentTimeAction in waitcurrentTimeActions)
                {
                    currentTimeActions.Add(waitCurrentTimeAction);
                }
                waitcurrentTimeActions.Clear();
            }
            if(waitsystemTimeActions.Count != 0)
            {
                foreach (ITimeAction currentWaitTimeAction in waitsystemTimeActions)
                {
                    systemTimeActions.Add(currentWaitTimeAction);
                }
                waitsystemTimeActions.Clear();
            }
        }

        /// <summary>
        /// Runs every tick during the tutorial and steps system actions only. It does not merge the
        /// wait lists, so system actions added in the tutorial wait until SendMinuteDoneCommand
        /// runs.
        /// </summary>
        private void UpdateSystemEvents()
        {
            if (currentTimeActions.Count != 0 || systemTimeActions.Count != 0)
            {
                List<ITimeAction> finishedActions = new List<ITimeAction>();
                foreach (ITimeAction currentTimeAction in systemTimeActions)
                {
                    if (currentTimeAction.TimeStep() == true)
                    {
                       finishedActions.Add(currentTimeAction);
                    }
                }

                if(finishedActions.Count != 0)
                {
                    foreach(ITimeAction finishedAction in finishedActions)
                    {
                        systemTimeActions.Remove(finishedAction);
                    }
                }
            }
        }

        /// <summary>
        /// During the tutorial the action is also passed to Tutorial; it is queued here in every
        /// case.
        /// </summary>
        public void AddTimeDependentAction(ITimeAction action)
        {
            if (isTutorial)
            {
                Manager<Tutorial>.Instance.AddTimeDependentAction(action);
            }
            waitcurrentTimeActions.Add(action);
        }

        public void AddSystemTimeDependentAction(ITimeAction action)
        {
            waitsystemTimeActions.Add(action);

        }


        #region Game Object Utilities;
        /// <summary>
        /// Values are not zero-padded, so noon plus five minutes reads "Time: 12:5:0".
        /// </summary>
        public string ReturnTimeAsString()
        {
                return "Time: " + hours + ":" + minutes + ":" + seconds;
        }

        #endregion
    }
}
