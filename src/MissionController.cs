/*
 * Schedules generated missions over the in-game day and keeps at most five on offer at once. It
 * registers as a system time action. Each minute it moves queued missions whose appearance minute
 * has come into the available list, or into an overflow list when five are already up. When a
 * mission completes or expires it leaves the available list, and the oldest overflow mission takes
 * its place. After each full day a fresh batch is queued, sized by reputation.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using UnityEngine;

namespace Heist
{
	public class MissionController : Manager<MissionController>, ITimeAction
	{
		private class QueuedMission
		{
			public QueuedMission(int appearanceMinute, Mission mission)
			{
				AppearanceMinute = appearanceMinute;
				Mission = mission;
			}

			public int AppearanceMinute { get; private set; }
			public Mission Mission { get; private set; }
		}

		[SerializeField]
		private MissionEvent onNewMission;

		public int missionsCompleted { get; private set; }
		public int missionsExpired { get; private set; }

		[SerializeField]
		private MissionEvent onMissionComplete;
		[SerializeField]
		private MissionEvent onMissionExpired;
		
		private const float MODIFIER = 0.7f;
		private const int MINS_PER_DAY = 1440;
		private const int INITIAL_MISSIONS = 5;

		private List<Mission> availableMissions;
		private List<Mission> missionsToSpawn;

		private List<QueuedMission> missionQueue;

		private const int MAX_AVAILIABLE_MISSIONS_ON_THE_SAME_TIME = 5;

		private int baseMissionsPerDay = 3;
		private bool newDay = true;

		/// <summary>
		/// Minute of the current day; it starts at 1 and wraps to 0 once it passes 1440.
		/// </summary>
		private int minutesPassed = 1;

		private void Start()
		{
			Manager<PrepLogic>.Instance.AddSystemTimeDependentAction(this);

			availableMissions = new List<Mission>();
			missionQueue = new List<QueuedMission>();
			missionsToSpawn = new List<Mission>();
			// Seeds the first day with five missions that appear between minute 100 and 1439.
			for (int i = 0; i < MAX_AVAILIABLE_MISSIONS_ON_THE_SAME_TIME; i++)
			{
				int appearanceMinute = UnityEngine.Random.Range(100, MINS_PER_DAY);
				missionQueue.Add(new QueuedMission(appearanceMinute, Manager<MissionGenerator>.Instance.GenerateMission()));
			}
			
		}
		
		public void MissionExpired(Mission target)
		{
			availableMissions.Remove(target);

			// In the tutorial an expired mission is reset to zero minutes and offered again
			// instead of being counted as expired.
			if (Manager<PrepLogic>.Instance.isTutorial)
			{
				target.CurrentMinutes = 0;
				availableMissions.Add(target);
				if(onNewMission != null)
				{
					onNewMission.Invoke(target);
				}
				return;
			}

			missionsExpired++;

			if(onMissionExpired != null)
			{
				onMissionExpired.Invoke(target);
			}

			if(missionsToSpawn.Count != 0)
			{
				availableMissions.Add(missionsToSpawn[0]);
				Mission mission = missionsToSpawn[0];

				if(onNewMission != null)
				{
					onNewMission.Invoke(mission);
				}

				missionsToSpawn.RemoveAt(0);
			}
		}

		public void MissionComplete(Mission target)
		{
			if(Manager<PrepLogic>.Instance.isTutorial)
			{
				Manager<Tutorial>.Instance.NextStep();
			}

			availableMissions.Remove(target);
			
			Manager<SoundController>.Instance.PlayMissionFinished();

			missionsCompleted++;
			// The freed slot goes to the oldest waiting mission, with the same new-mission event
			// as a normal arrival.
			if (missionsToSpawn.Count != 0)
			{
				availableMissions.Add(missionsToSpawn[0]);

				if(onNewMission != null)
				{
					onNewMission.Invoke(missionsToSpawn[0]);
				}

				missionsToSpawn.RemoveAt(0);
			}
			if(onMissionComplete != null)
			{
				onMissionComplete.Invoke(target);
			}
		}

		public bool TimeStep()
		{
			minutesPassed++;
			if(minutesPassed > MINS_PER_DAY)
			{
				minutesPassed = 0;
				// The day's batch is 3 plus reputation × 0.7, truncated; reputation 4 gives 3 +
				// 2.8, so 5 missions.
				generateMissions(missionsForDay());
			}
			
			
			if (missionQueue.Count > 0)
			{
				Mission[] missions = missionsForMinute(minutesPassed);
				foreach (Mission mission in missions)
				{
					// At most MAX_AVAILIABLE_MISSIONS_ON_THE_SAME_TIME are available; the rest wait.
					if (availableMissions.Count >= MAX_AVAILIABLE_MISSIONS_ON_THE_SAME_TIME)
					{
						missionsToSpawn.Add(mission);
					}
					else
					{
						availableMissions.Add(mission);
						if(onNewMission != null)
						{
							onNewMission.Invoke(mission);
						}
					}
				}
			}
			// Always false; this action never reports itself finished.
			return false;
		}

		private int missionsForDay()
		{
			return (int)(baseMissionsPerDay + (Manager<PlayerResources>.Instance.GetRep() * MODIFIER));
		}

		private void generateMissions(int numberOfMissions)
		{
			for (int i = 0; i < numberOfMissions; i++)
			{
				// Appearance minutes span 0–1440 inclusive, matching the range the counter takes
				// after the wrap.
				missionQueue.Add(new QueuedMission(UnityEngine.Random.Range(0, (MINS_PER_DAY + 1)), Manager<MissionGenerator>.Instance.GenerateMission()));
			}
		}

		private Mission[] missionsForMinute(int minute)
		{
			// Matches are collected first and removed afterwards, because removing from
			// missionQueue while enumerating it would throw.
			List<QueuedMission> missions = new List<QueuedMission>();
			foreach (QueuedMission queue in missionQueue)
			{
				if (queue.AppearanceMinute == minute)
				{
					missions.Add(queue);
				}
			}

			List<Mission> result = new List<Mission>();
			foreach (QueuedMission queued in missions)
			{
				result.Add(queued.Mission);
				if (missionQueue.Contains(queued))
				{
					missionQueue.Remove(queued);
				}
			}

			return result.ToArray();
		}
	}	
}
