/*
 * A generated job that recruits are assigned to, run as a timed action and resolved by a dice
 * roll. Recruits are added while the mission is open. Start marks them Busy and registers the
 * mission with PrepLogic, and TimeStep counts minutes until RequiredMinutes, when
 * MissionController is told and OnMissionOver fires once. OutcomeCalculation frees the roster,
 * rolls against SuccessChance and applies heat, money or deaths through Success or Fail, then
 * reports the result in an Outcome.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Recruit = Heist.Recruit;

namespace Heist
{
	public class Mission : ITimeAction
	{
		public event Action OnChanged;
		public event Action<Mission> OnMissionStart;
		public event Action<Mission> OnMissionOver;

		public event Action<Outcome> OnOutcomeCalculated;

		public MissionTypes Type { get; private set; }

		public MissionDifficulty Difficulty
		{
			get
			{
				// Level bands: 1–3 is Trivial, 4–6 Normal, 7–9 Hard, and 10 or above SuperHard.
				if (missionLevel < 4)
				{
					return MissionDifficulty.Trivial;
				}

				if (missionLevel < 7)
				{
					return MissionDifficulty.Normal;
				}

				if (missionLevel < 10)
				{
					return MissionDifficulty.Hard;
				}

				return MissionDifficulty.SuperHard;
			}
		}

		public string Name { get; private set; }

		public string FlavourText { get; private set; }

		public int AvailableMinutes { get; set; }
		public int RequiredMinutes { get; private set; }
		public int CurrentMinutes { get; set; }

		public RecruitStats StatRequirements { get; private set; }
		public Item RequiredItem { get; private set; }

		private bool isStarted;

		public int RewardMoney { get; private set; }
		public Item RewardItem { get; private set; }

		public const int MAX_REQUIRED_STAT = 40;

		private const int MAX_RECRUITS = 3;

		/// <summary>
		/// Scores each required stat as roster total divided by requirement, capped at 1, plus a
		/// bonus of surplus/(2 × requirement), also capped at 1. It averages these over the
		/// required stats and returns a percentage rounded up and clamped to 0–100. Example:
		/// requirements Brawl 4 and Stealth 2 against roster totals 2 and 3 score 0.5 and 1 + 0.25;
		/// the average is 0.875, so the result is 88.
		/// </summary>
		public float SuccessChance
		{
			get
			{
				RecruitStats roster = GetStatTotals();

				float brawlChance = 0f;
				float stealthChance = 0f;
				float techChance = 0f;

				if(StatRequirements.Brawl != 0)
				{
					// Surplus over the requirement, or zero when the roster falls short.
					float overAchieving = Mathf.Clamp(roster.Brawl - StatRequirements.Brawl, 0 , 100);
					float fluctuation = 0;
					if(overAchieving != 0)
					{
						fluctuation = StatRequirements.Brawl;
					}else
					{
						fluctuation = roster.Brawl;
					}
					brawlChance = Mathf.Clamp01(fluctuation / StatRequirements.Brawl);

					if(overAchieving != 0)
					{
						brawlChance += Mathf.Clamp01(overAchieving / (StatRequirements.Brawl * 2));
					}
				}

				if(StatRequirements.Stealth != 0)
				{
					float overAchieving = Mathf.Clamp(roster.Stealth - StatRequirements.Stealth, 0, 100);
					float fluctuation = 0;
					if(overAchieving != 0)
					{
						fluctuation = StatRequirements.Stealth;
					}else
					{
						fluctuation = roster.Stealth;
					}
					stealthChance = Mathf.Clamp01(fluctuation / StatRequirements.Stealth);
					if(overAchieving != 0)
					{
						stealthChance += Mathf.Clamp01(overAchieving / (StatRequirements.Stealth * 2));
					}
				}

				if(StatRequirements.Tech != 0)
				{
					float overAchieving = Mathf.Clamp(roster.Tech - StatRequirements.Tech, 0, 100);
					float fluctuation = 0;
					if(overAchieving != 0)
					{
						fluctuation = StatRequirements.Tech;
					}else
					{
						fluctuation = roster.Tech;
					}
					techChance = Mathf.Clamp01(fluctuation / StatRequirements.Tech);
					if(overAchieving != 0)
					{
						techChance += Mathf.Clamp01(overAchieving / (StatRequirements.Tech * 2));
					}
				}

				float totalChance = brawlChance + stealthChance + techChance;
				
				float numberOfStatsNeeded = 0;
				if(StatRequirements.Brawl != 0)
				{
					numberOfStatsNeeded++;
				}
				if(StatRequirements.Stealth != 0)
				{
					numberOfStatsNeeded++;
				}
				if(StatRequirements.Tech != 0)
				{
					numberOfStatsNeeded++;
				}
				
				float totalSuccessChance = Mathf.CeilToInt((totalChance / numberOfStatsNeeded) * 100);
				return Mathf.Clamp(totalSuccessChance, 0, 100);
			}
		}

		public bool HasRecruits
		{
			get
			{
				return roster.Count > 0;
			}
		}

		public List<Recruit> roster;

		private int missionLevel;

		public Mission(int level, string name, string flavourText, MissionTypes type, RecruitStats requiredStats, Item requiredItem, Item rewardItem, int time, int rewardMoney)
		{
			missionLevel = level;
			Name = name;
			FlavourText = flavourText;
			Type = type;
			StatRequirements = requiredStats;
			RequiredItem = requiredItem;
			RewardItem = rewardItem;

			RequiredMinutes = time;
			// Integer Random.Range excludes 1440, so the window runs from the required time up to
			// 1439 minutes.
			AvailableMinutes = UnityEngine.Random.Range(time, 1440);

			roster = new List<Recruit>();
			RewardMoney = rewardMoney;
		}

		public bool ConditionsMet
		{
			get
			{
				return hasRequiredItem() && hasRequiredStats();
			}
		}

		public void AddRecruitToMission(Recruit recruit)
		{
			// Duplicates and recruits not in the Normal state are ignored outright.
			if (roster.Contains(recruit) || recruit.CurrentState != RecruitState.Normal)
			{
				return;
			}

			// Past MAX_RECRUITS the recruit is dropped silently, yet the tutorial below is still
			// notified.
			if (roster.Count < MAX_RECRUITS)
			{
				roster.Add(recruit);

				if (OnChanged != null)
				{
					OnChanged();
				}
			}
			if(Manager<PrepLogic>.Instance.isTutorial)
			{
				Manager<Tutorial>.Instance.AddRecruitToMission();
			}
		}

		public void RemoveRecruitFromMission(Recruit recruit)
		{
			// Once the mission has started, no recruit can be removed.
			if (isStarted == true)
			{
				return;
			}

			roster.Remove(recruit);

			if (OnChanged != null)
			{
				OnChanged();
			}
		}

		public void RemoveAllRecruits()
		{
			roster.Clear();
		}

		public bool TimeStep()
		{
			CurrentMinutes += 1;
			// Returns true only on the minute that reaches RequiredMinutes, after completion has
			// been handed on.
			if (CurrentMinutes == RequiredMinutes)
			{
				missionComplete();
				return true;
			}
			return false;
		}

		public RecruitStats GetStatTotals()
		{
			int brawl = 0, stealth = 0, tech = 0;
			if(roster.Count > 0)
			{
				foreach(Recruit recruit in roster)
				{
					brawl += (int)recruit.Stats.Brawl;
					stealth += (int)recruit.Stats.Stealth;
					tech += (int)recruit.Stats.Tech;
				}
			}
			// Each recruit's stats are truncated to int before summing; the fourth slot stays 0.
			return new RecruitStats(new float[] { brawl, stealth, tech, 0});
		}

		private bool hasRequiredItem()
		{
			if (RequiredItem != null)
			{
				// Passes if any rostered recruit has the item equipped; with no required item it
				// passes regardless.
				foreach (Recruit recruit in roster)
				{
					foreach (Item item in recruit.Items.EquipedItems)
					{
						if (item == RequiredItem)
						{
							return true;
						}
					}
				}
				return false;
			}

			return true;
		}

		private bool hasRequiredStats()
		{
			foreach (Stats stat in Enum.GetValues(typeof(Stats)))
			{
				if (rosterTotalStat(stat) < StatRequirements.GetStat(stat))
				{
					return false;
				}
			}

			return true;
		}

		private int rosterTotalStat(Stats stat)
		{
			int total = 0;
			foreach (Recruit recruit in roster)
			{
				total += (int)recruit.Stats.GetStat(stat);
			}

			return total;
		}

		/// <summary>
		/// Marks every rostered recruit Busy and points it at this mission before registering with
		/// PrepLogic; recruits added afterwards are not marked.
		/// </summary>
		public void Start()
		{
			foreach (Recruit recruit in roster)
			{
				recruit.CurrentState = RecruitState.Busy;
				recruit.CurrentMission = this;
			}
			isStarted = true;
			if (OnMissionStart != null)
			{
				OnMissionStart(this);
			}

			Manager<PrepLogic>.Instance.AddTimeDependentAction(this);
		}

		private void missionComplete()
		{
			Manager<MissionController>.Instance.MissionComplete(this);
			if(OnMissionOver != null)
			{
				OnMissionOver(this);
				// Clearing the event makes the mission-over listeners fire at most once.
				OnMissionOver = null;
			}
		}

		public void OutcomeCalculation()
		{

			Outcome outcome = new Outcome();
			outcome.mission = this;

			// oldRecruitState keeps the roster's order, so index i matches roster[i].
			RecruitState[] oldState = new RecruitState[roster.Count];

			for(int i = 0; i < roster.Count; i++)
			{
				// Stored before the state is reset to Normal.
				oldState[i] = roster[i].CurrentState;
				roster[i].CurrentState = RecruitState.Normal;
				roster[i].CurrentMission = null;
			}
			outcome.oldRecruitState = oldState;

			// The roll is 1–99, so a SuccessChance of 100 always succeeds and 0 always fails.
			int randomChance = UnityEngine.Random.Range(1, 100);
			if (randomChance <= SuccessChance)
			{
				Success(outcome);
			}
			else
			{
				Fail(outcome);
			}

			if(OnOutcomeCalculated != null)
			{
				OnOutcomeCalculated(outcome);
			}
		}

		private void Success(Outcome outcome)
		{
			// Every recruit gets the same heat rise of 2–4, and the reward money is booked as
			// Robbings income.
			int heatChange = UnityEngine.Random.Range(2, 5);
			foreach (Recruit recruit in roster)
			{
				recruit.ChangeHeat(heatChange);
			}
			outcome.heat = heatChange;
			outcome.isSuccess = true;
			Manager<PlayerAccountant>.Instance.AddIncome(PlayerAccountant.IncomeTypes.Robbings, RewardMoney);
		}

		private void Fail(Outcome outcome)
		{
			// Heat rises by 20–30 for each recruit. Each recruit then dies if a 1–99 roll is at or
			// below its Heat, read after ChangeHeat, so a Heat of 99 or more means certain death.
			int heatChange = UnityEngine.Random.Range(20, 31);
			foreach (Recruit recruit in roster)
			{
				recruit.ChangeHeat(heatChange);
				int randomChance = UnityEngine.Random.Range(1, 100);
				if (randomChance <= recruit.Heat)
				{
					// Set after OutcomeCalculation has reset states to Normal, so the dead stay
					// Dead.
					recruit.CurrentState = RecruitState.Dead;
					Manager<RecruitController>.Instance.MoveDeadRecruitToDeadRoster(recruit.ID);
				}
			}
			outcome.heat = heatChange;
			outcome.isSuccess = false;
		}
	}
}
