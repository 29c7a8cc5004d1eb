/*
 * Builds the shop's item catalogue from the EquipmentCSV text asset and pairs each data row with a
 * sprite, storing that sprite's array index in the Item. GetItemsToSell draws distinct random
 * items under a shared rarity budget and uses CheckItemForRarityLeft to decide when to redraw.
 * DisplayItem and GetImageFromID read the arrays that onAwake fills.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using UnityEngine.UI;

namespace Heist
{
    public class EquipmentLoader : Manager<EquipmentLoader>
    {
        string[][] itemsStrings;
        Sprite[] itemImages;
        Item[] items;
        public enum ItemCatagories
        {
            Nothing,
            Intimidation,
            Sneaking,
            Hacking,
            Explosive
        }
        protected override void onAwake()
        {
            itemsStrings = CSVUtilities.csvTo2dArray(((TextAsset)Resources.Load("CSVs/EquipmentCSV")).text);
            // Rows 0 and 1 are not items, so both arrays hold Length - 2 entries and row i maps to
            // index i - 2; a 10-row file yields 8 items.
            itemImages = new Sprite[itemsStrings.Length - 2];
            items = new Item[itemsStrings.Length - 2];
            for (int i = 2; i < itemsStrings.Length; i++)
            {
                string imagePath = "EquipmentImages/";
                // Column 5 names the sprite in EquipmentImages; an empty cell uses NoImage
                // instead.
                if(itemsStrings[i][5] == string.Empty)
                {
                    imagePath += "NoImage";
                }
                else
                {
                    imagePath += itemsStrings[i][5];
                }
                itemImages[i - 2] = Resources.Load(imagePath, typeof(Sprite)) as Sprite;
                items[i - 2] = new Item(itemsStrings[i], (i - 2));
            }
        }

        public Item[] GetItemsToSell(int numberOfItems, int totalAmountOfRarity)
        {
            // Each pick is removed from this copy, so no item is returned twice; numberOfItems
            // must not exceed the catalogue size.
            List<Item> tempItems = items.ToList<Item>();
            List<Item> newItemsToBuy = new List<Item>();
            int leftOverRarity = totalAmountOfRarity;
            for(int i = 0; i < numberOfItems; i++)
            {
                int randNum, rarityToRemove = 0,
                    forcedBreak = 0;
                // Redraws while the item is too rare for the remaining budget; on the tenth draw
                // the loop stops, keeps that item unchecked and charges nothing against the
                // budget.
                do {
                    randNum = Random.Range(0, tempItems.Count);
                    forcedBreak++;
                    if(forcedBreak == 10)
                    {
                        rarityToRemove = 0;
                        break;
                    }
                } while (CheckItemForRarityLeft(tempItems[randNum], leftOverRarity, out rarityToRemove));
                // Example: a budget of 5 minus rarity 3 leaves 2, so a later rarity-4 draw is
                // redrawn.
                leftOverRarity -= rarityToRemove;
                newItemsToBuy.Add(tempItems[randNum]);
                tempItems.RemoveAt(randNum);
            }
            return newItemsToBuy.ToArray();
        }

        /// <summary>
        /// Returns true when the item's rarity exceeds rarityLeft, which is what keeps the do-while
        /// redrawing.
        /// </summary>
        bool CheckItemForRarityLeft(Item item , int rarityLeft, out int rarityToRemove)
        {
            rarityToRemove = item.rarity;
            if(rarityToRemove <= rarityLeft)
            {
                return false;
            }
            return true;          
        }

        public void DisplayItem(Transform itemDisplayCard, Item itemToShow)
        {
            // Children are found by name, so the card needs Image, Name, InformativeBoolText and
            // Cost children.
            itemDisplayCard.Find("Image").GetComponent<Image>().sprite = itemImages[itemToShow.image];
            itemDisplayCard.Find("Name").GetComponent<Text>().text = itemToShow.name;
            string catagoryText = string.Empty;
            switch (itemToShow.catagory)
            {
                case ItemCatagories.Nothing:
                    break;
                case ItemCatagories.Intimidation:
                    catagoryText = "INTIMIDATION";
                    break;
                case ItemCatagories.Sneaking:
                    catagoryText = "SNEAKING";
                    break;
                case ItemCatagories.Hacking:
                    catagoryText = "HACKING";
                    break;
                case ItemCatagories.Explosive:
                    catagoryText = "EXPLOSIVE";
                    break;
                default:
                    break;
            }
            // With Nothing the label stays empty.
            itemDisplayCard.Find("InformativeBoolText").GetComponent<Text>().text = catagoryText;
            itemDisplayCard.Find("Cost").GetComponent<Text>().text = itemToShow.cost.ToString();
        }

        public Sprite GetImageFromID(int idOfImage)
        {
            return itemImages[idOfImage];
        }
    }
}
