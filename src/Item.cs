/*
 * Holds one equipment entry parsed from a CSV row: name, three stat bonuses, category, cost and
 * rarity, plus the image index assigned by the loader. SwapItemWithItem overwrites an existing
 * instance in place with another item's values.
 */
using UnityEngine;
using System;

namespace Heist
{
    public class Item
    {
        public string name { get; private set; }
        public int cost;
        public int rarity;
        public int image;
        public int brawl, stealth, tech;
        public EquipmentLoader.ItemCatagories catagory;

        public enum ItemEffectType
        {
            Brawl,
            Stealth,
            Tech
        }

        public Item(string[] itemInfoFromCSV, int itemImageId)
        {
            CheckEveryThingIsInnitiated();
            // Columns are 0 name, 1 brawl, 2 stealth, 3 tech, 4 category number, 6 cost and 7
            // rarity; column 5 is read by EquipmentLoader for the sprite. A cell that fails to
            // parse leaves its field at 0, since TryParse writes 0 on failure.
            name = itemInfoFromCSV[0];
            int.TryParse(itemInfoFromCSV[1], out brawl);
            int.TryParse(itemInfoFromCSV[2], out stealth);
            int.TryParse(itemInfoFromCSV[3], out tech);
            int catagorInt = 0;
            int.TryParse(itemInfoFromCSV[4], out catagorInt);
            // Numbers 1 to 4 map to the categories; any other value leaves catagory at its
            // default, Nothing.
            switch (catagorInt)
            {
                case 1:
                    catagory = EquipmentLoader.ItemCatagories.Intimidation;
                    break;
                case 2:
                    catagory = EquipmentLoader.ItemCatagories.Sneaking;
                    break;
                case 3:
                    catagory = EquipmentLoader.ItemCatagories.Hacking;
                    break;
                case 4:
                    catagory = EquipmentLoader.ItemCatagories.Explosive;
                    break;
                default:
                    break;
            }
            int.TryParse(itemInfoFromCSV[6], out cost);
            int.TryParse(itemInfoFromCSV[7], out rarity);
            image = itemImageId;
        }

        void CheckEveryThingIsInnitiated()
        {
            cost = 0;
            rarity = 0;
            image = 0;
            brawl = 0;
            stealth = 0;
            tech = 0;
        }

        bool CheckStringFor1or0(string testString)
        {
            if(testString == "1" ||testString.ToLower() == "true")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The category is not copied, so it keeps this item's previous value.
        /// </summary>
        public void SwapItemWithItem(Item newItem)
        {
            name = newItem.name;
            cost = newItem.cost;
            rarity = newItem.rarity;
            image = newItem.image;
            brawl = newItem.brawl;
            stealth = newItem.stealth;
            tech = newItem.tech;
        }

    }
}
