/*
 * Holds a recruit's two equipment slots, carried item and clothes. After each change to a slot or
 * the carried item, it runs the callback given to the constructor. Equipping a slot returns any
 * displaced item to the player's inventory.
 */
using System;
using UnityEngine;

namespace Heist {
	public class RecruitItems {
		Action onChanged;

		#region Constructor

		public RecruitItems(Action onChanged) {
			// numberOfEquipmentSlots is a field initializer, which C# runs before this body, so
			// the array gets 2 entries.
			EquipedItems = new Item[numberOfEquipmentSlots];

			this.onChanged = onChanged;
		}

		#endregion

		#region Variables

		private Item carriedItem;
		private int numberOfEquipmentSlots = 2;

		public Item[] EquipedItems { get; private set; }

		public Item CarriedItem {
			get { 
				return carriedItem;
			}
			set {
				carriedItem = value;
				// Called without a null check, so the constructor needs a non-null callback.
				onChanged();
			}
		}

		public Item Clothes { get; set; }

		#endregion

		#region Methods

		public void EquipItemToSlot(Item item, int itemSlot) {
			if (EquipedItems[itemSlot] != null) {
				Manager<PlayerResources>.Instance.AddItemToInventory(EquipedItems[itemSlot]);
			}

			EquipedItems[itemSlot] = item;
			onChanged();
		}

		public int ReturnEffectOfType(Item.ItemEffectType effectType) {
			int amount = 0;
			for (int i = 0; i < numberOfEquipmentSlots; i++) {
				if (EquipedItems[i] != null) {
					// Items with brawl 2 and 3 give 5 for Brawl; types other than the three stats
					// give 0.
					amount = amount + GetEffect(effectType, EquipedItems[i]);
				}
			}
			return amount;
		}

		private int GetEffect(Item.ItemEffectType effectType, Item item) {
			switch (effectType) {
				case Item.ItemEffectType.Brawl:
					return item.brawl;
				case Item.ItemEffectType.Stealth:
					return item.stealth;
				case Item.ItemEffectType.Tech:
					return item.tech;
				default:
					return 0;
			}
		}

		#endregion

	}
}
