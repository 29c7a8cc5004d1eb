/*
 * Builds random missions from the player's reputation. A level near reputation, clamped to 1–10,
 * decides the stat pool and mission type, and the pool is spread at random over brawl, stealth and
 * tech. The reward grows with level, stat total and duration. The tutorial overload fixes level 1,
 * a single Brawl point and 400 minutes.
 */
using Heist.UI;
using UnityEngine;

namespace Heist
{
	public class MissionGenerator : Manager<MissionGenerator>
	{
		private const int MIN_HOURS = 6;
		private const int MAX_HOURS = 12;
		private const int MIN_SECONDS = 20;
		private const int MAX_SECONDS = 36;
		private const int MIN_LEVEL = 1;
		private const int MAX_LEVEL = 10;
		private const float POWER = 0.75f;
		private const float EXPONENT = 1.5f;

		public Mission GenerateMission()
		{
			int missionLevel = Mathf.Clamp(generateMissionLevel(), MIN_LEVEL, MAX_LEVEL);
			int statPool = generateStatPool(missionLevel);
			int requiredTime = generateRequiredMinutes();
			RecruitStats stats = generateStats(statPool);
			MissionTypes type = generateMissionType(missionLevel);
			return new Mission(missionLevel, Manager<MissionAssets>.Instance.GetTitleForMissionType(type), Manager<MissionAssets>.Instance.MissionsFlavourText(type), type, stats, generateRequiredItem(), generateRewardItem(), requiredTime, generateReward(missionLevel, Mathf.FloorToInt(stats.Total), requiredTime));
		}

		public Mission GenerateMission(bool isTutorial)
		{
			int missionLevel = 1;
			int statPool = generateStatPool(1);
			int requiredTime = 400;
			RecruitStats stats = new RecruitStats(new float[] { 1, 0f, 0f, 0 });
			MissionTypes type = generateMissionType(missionLevel);
			return new Mission(missionLevel, Manager<MissionAssets>.Instance.GetTitleForMissionType(type), Manager<MissionAssets>.Instance.MissionsFlavourText(type), type, stats, generateRequiredItem(), generateRewardItem(), requiredTime, generateReward(missionLevel, Mathf.FloorToInt(stats.Total), requiredTime));
		}

		private MissionTypes generateMissionType(int level)
		{
			// Yields 1–3; the level bands shift this by 0, 3 or 6 into the enum, and level 10 is
			// always Casino.
			int type = Random.Range(1, 4);
			if(level < 4)
			{
				return (MissionTypes)type;
			}
			else if(level < 7)
			{
				return (MissionTypes)(type + 3);
			}
			else if(level < MAX_LEVEL)
			{
				return (MissionTypes)(type + 6);
			}
			else
			{
				return MissionTypes.Casino;
			}
		}

		private int generateMissionLevel()
		{
			// Roll 0–100: 0–64 keeps reputation, 65–95 moves it by 1, 96–99 by 2 and 100 by 3,
			// each up or down at even odds.
			int roll = Random.Range(0, 101);
			if(roll < 65)
			{
				return Manager<PlayerResources>.Instance.GetRep();
			}
			else if(roll < 96)
			{
				return Manager<PlayerResources>.Instance.GetRep() + plusOrMinus(1);
			}
			else if(roll < 100)
			{
				return Manager<PlayerResources>.Instance.GetRep() + plusOrMinus(2);
			}
			else
			{
				return Manager<PlayerResources>.Instance.GetRep() + plusOrMinus(3);
			}
		}

		private RecruitStats generateStats(int statPool)
		{
			int brawl = 0;
			int stealth = 0;
			int tech = 0;

			for(int i = 0; i < statPool; i++)
			{
				// Each pool point goes to one stat with equal chance, so the three requirements
				// always add up to the pool.
				int roll = Random.Range(1, 4);
				if(roll == 1)
				{
					brawl++;
				}else if(roll == 2)
				{
					stealth++;
				}else
				{
					tech++;
				}
			}

			return new RecruitStats(new float[] { brawl, stealth, tech, 0 });
		}
		private Item generateRequiredItem()
		{
			return null;
		}
		private int generateRequiredMinutes()
		{
			int minutes = 0;
			if (Manager<PrepLogic>.Instance.isTimeStepsContinues)
			{
				// Both ranges exclude the top, giving 20–35 or 6–11 times 60, so 1200–2100 or
				// 360–660 minutes.
				minutes = Random.Range(MIN_SECONDS, MAX_SECONDS) * 60;
			}
			else
			{
				minutes = Random.Range(MIN_HOURS, MAX_HOURS) * 60;
			}
			return minutes;
		}
		private Item generateRewardItem()
		{
			return null;
		}
		private int generateStatPool(int level)
		{
			if(level < 4)
			{
				// Pools: levels 1–3 give 1–6, levels 4–7 give 4–15, levels 8–9 give 9–30, and
				// level 10 gives 14–45.
				return Random.Range(1, 7);
			}else if(level < 8)
			{
				return Random.Range(4, 16);
			}else if(level < MAX_LEVEL)
			{
				return Random.Range(9, 31);
			}else
			{
				return Random.Range(14, 46);
			}
		}
		private int generateReward(int level, int statTotal, int time)
		{
			int money = 0;
			if(Manager<PrepLogic>.Instance.isTimeStepsContinues)
			{
				// The two powers combine to x^1.125. In continuous mode minutes are first cut to
				// whole hours, so level 1, stat total 4 and 1200 minutes give 80^1.125, floored to
				// 138.
				money = Mathf.FloorToInt(Mathf.Pow(Mathf.Pow((level * statTotal * (time / 60)), EXPONENT), POWER));
			}
			else
			{
				money = Mathf.FloorToInt(Mathf.Pow(Mathf.Pow((level * statTotal * time), EXPONENT), POWER));
			}
			return money;
		}

		private int plusOrMinus(int x)
		{
			if(Random.value > 0.5)
			{
				return x;
			}
			return -x;
		}
	}
}
