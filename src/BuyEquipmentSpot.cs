/*
 * A prep-map spot where a recruit buys equipment: the stock is rolled once at Start, buying locks
 * the recruit and registers a timed action with PrepLogic, and a successful buy opens the shop
 * with that same stock.
 */
using UnityEngine;
using Heist.UI;
using System;

namespace Heist
{
	public class BuyEquipmentSpot : PrepActionSpot
	{
		private Item[] itemsOnSale;

		private void Start()
		{
			// Unity's integer Random.Range excludes the upper bound, so tiers is 5–7 and
			// iterations 10–13.
			int tiers = UnityEngine.Random.Range(5, 8);
			int iterations = UnityEngine.Random.Range(10, 14);
			itemsOnSale = Manager<EquipmentLoader>.Instance.GetItemsToSell(tiers, iterations);
		}

		public override void BuyEquipmentWithRecruit(Recruit recruit)
		{
			LockRecruitToActionSpot(recruit);
			base.BuyEquipmentWithRecruit(recruit);

			// Each Stealth point above 3 takes five minutes off the wait; with equipmentTime 30
			// and stealth 5 this gives 30 + (3 − 5) × 5 = 20.
			requiredMinutes = (int)(equipmentTime + (3f - recruit.Stats.Stealth) * 5f);
			if (requiredMinutes < 0)
			{
				requiredMinutes = 1;
			}

			Debug.Log(requiredMinutes);
			Manager<PrepLogic>.Instance.AddTimeDependentAction(this);
		}

		public override void SetupInteractionMenu()
		{
			if (buyEquipmentSprite == null)
			{
				LoadSprite();
			}

			options = new Action[]
			{
				new Action(buyEqupmentColor, buyEquipmentSprite, buyEquipmentTitle, ActionType.BuyEquipment)
			};
		}

		private void LoadSprite()
		{
			buyEquipmentSprite = Resources.Load<Sprite>("PlaceActionsImages/buy-square");
		}

		public override void Setup(int connectedDistrict, float xCord, float zCord)
		{
			base.Setup(connectedDistrict, xCord, zCord);
		}

		public Item[] ItemsOnSale()
		{
			return itemsOnSale;
		}

		public override bool TimeStep()
		{
			if (base.TimeStep())
			{
				return true;
			}
			return false;
		}

		protected override void SuccessfulBuyEquipment()
		{
			base.SuccessfulBuyEquipment();
			Manager<Shop>.Instance.OpenShop(itemsOnSale);
		}
	}
}
