/*
 * Holds the player's money, intel and reputation, plus an 18-slot inventory of items that no
 * recruit has equipped. Every money change recomputes reputation from PlayerAccountant's lifetime
 * income and raises the money event, so the money display and the reputation level both follow
 * each change.
 */
using UnityEngine;

namespace Heist
{
    public class PlayerResources : Manager<PlayerResources>
    {
        [SerializeField] IntValueUpdatedEvent OnMoneyUpdated;
        [SerializeField] RepEvent onRepChange;

        private int money;
        private int intel;
        private int rep = 1;
        private Item[] itemsCurrentlyUnequipedByARecruit;
        private int numberOfMaxItems = 18;
        /// <summary>
        /// Income thresholds run from highest to lowest; index i stands for reputation maxRep - i,
        /// so the final 0 entry gives reputation 1.
        /// </summary>
        private int[] repLevelRequirements = { 1175000, 452000, 177000, 71000, 29000, 12000, 5175, 2250, 1000, 0 };
        private int maxRep = 10;

        public int Rep { get => rep; set => rep = value; }

        protected override void onAwake()
        {
            base.onAwake();
            // Pushes the starting money value to listeners once at startup.
            OnMoneyUpdated?.Invoke(money);
            itemsCurrentlyUnequipedByARecruit = new Item[numberOfMaxItems];
        }

        public void AddItemToSpecificSlot(Item item, int positionNumber)
        {
            itemsCurrentlyUnequipedByARecruit[positionNumber] = item;
        }
        public void RemoveItemFromSpecificSlot(int positionNumber)
        {
            itemsCurrentlyUnequipedByARecruit[positionNumber] = null;
        }
        public void AddItemToInventory(Item item)
        {
            int slot = FindFirstEmptySlot();
            // When every slot is filled, FindFirstEmptySlot returns -1 and the item is not stored.
            if (slot >= 0)
            {
                itemsCurrentlyUnequipedByARecruit[slot] = item;
            }
        }
        private int FindFirstEmptySlot()
        {
            for (int i = 0; i < numberOfMaxItems; i++)
            {
                if (itemsCurrentlyUnequipedByARecruit[i] == null)
                {
                    return i;
                }
            }
            return -1;
        }
        public void EquipItemToRecruit(Item item,int equipmentSlot,int recruitID)
        {
            // Only equips the item on the recruit; no inventory slot is cleared here.
            RecruitController.Instance.GetRecruitFromID(recruitID).Items.EquipItemToSlot(item, equipmentSlot);
        }
        public Item GetItemInSlot(int itemSlot)
        {
            return itemsCurrentlyUnequipedByARecruit[itemSlot];
        }
        public Item[] GetCurrentUnEquipedItems()
        {
            return itemsCurrentlyUnequipedByARecruit;
        }
        public int GetMoney()
        {
            return money;
        }
        public int GetRep()
        {
            return rep;
        }
        public int GetIntel()
        {
            return intel;
        }
        public void ChangeMoney(int value)
        {
            money += value;

            CheckCurrentRep();

            OnMoneyUpdated?.Invoke(money);

        }
        public void ChangeRep(int value)
        {
            // Reputation added here lasts only until the next money change, when CheckCurrentRep
            // sets rep from income again if the two differ.
            rep += value;
        }
        public void ChangeIntel(int value)
        {
            intel += value;
        }

        private void CheckCurrentRep()
        {
	        // Total income, not current money, sets the level: with 3000 earned, the first
	        // threshold met is 2250 at index 7, giving reputation 3, and the event fires only when
	        // that differs from the current rep.
	        int incomeTotal = PlayerAccountant.Instance.GetTotalIncome();
            for (int i = 0; i < repLevelRequirements.Length; i++)
            {
                if (incomeTotal >= repLevelRequirements[i])
                {
                    if (maxRep - i != rep)
                    {
                        rep = maxRep - i;
                        onRepChange?.Invoke(rep);
                    }
                    break;
                }
            }
        }
    }
}
