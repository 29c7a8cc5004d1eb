/*
 * An intel-gathering spot bound to district 0 whose only menu option is gathering intel; choosing
 * it locks the recruit and registers a timed action with PrepLogic.
 */
using UnityEngine;
using System;

namespace Heist
{
	public class CasinoActionSpot : PrepActionSpot
	{
		private void Start()
		{
			connectedDistrictID = 0;
			SetupInteractionMenu();
		}

		public override void GatherIntel(Recruit recruit)
		{
			base.GatherIntel(recruit);
			LockRecruitToActionSpot(recruit);
			// Each Brawl point above 3 cuts five minutes and each point below adds five; a result
			// of zero or less becomes 1 minute.
			requiredMinutes = (int)(gahterIntelTime + (3f - recruit.Stats.Brawl) * 5f);
			if (requiredMinutes <= 0)
			{
				requiredMinutes = 1;
			}
			Debug.Log(requiredMinutes);
			Manager<PrepLogic>.Instance.AddTimeDependentAction(this);
		}

		public override void Setup(int connectedDistrict, float xCord, float zCord)
		{
			base.Setup(connectedDistrict, xCord, zCord);
			SetupInteractionMenu();
		}

		public override void SetupInteractionMenu()
		{
			base.SetupInteractionMenu();
			intelSprite = Resources.Load<Sprite>("PlaceActionsImages/rober-square");
			options = new Action[]
			{
				new Action(intelColor, intelSprite, intelTitle, ActionType.GatherinIntel)
			};
		}

		public override bool TimeStep()
		{
			return base.TimeStep();
		}
	}
}
