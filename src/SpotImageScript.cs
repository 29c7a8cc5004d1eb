/*
 * Picks the map spot's picture at start from the spot components on the same object: a rob spot
 * gets the broken-house sprite and a buy spot gets the shop sprite.
 */
using UnityEngine;
using Heist;




public class SpotImageScript : MonoBehaviour
{
    private Sprite BuySprite;
    private Sprite RobSprite;

    public SpriteRenderer sr;
	// Use this for initialization
	void Start ()
    {
       RobSpot robSpot = gameObject.GetComponent<RobSpot>();
       BuyEquipmentSpot buySpot = gameObject.GetComponent<BuyEquipmentSpot>();

        if (robSpot != null)
        {

            RobSprite = Resources.Load<Sprite>("PlacesImages/brokenhouse-square");
            sr.sprite = RobSprite;
        }


        // This runs after the rob spot check, so an object with both components ends up with the
        // shop sprite, and with neither, sr keeps its sprite.
        if (buySpot != null)
        {

            BuySprite = Resources.Load<Sprite>("PlacesImages/shop-square");
            sr.sprite = BuySprite;
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
	
	}


}
