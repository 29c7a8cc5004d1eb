/*
 * Sets up one map district as an action spot. SetupDistrict turns the district's child transforms
 * into ground points, fills a random subset of them with rob or equipment spots, and reveals the
 * first few; RevealNewLocation then unhides the rest one at a time. Each frame, Update keeps a row
 * of star sprites by the district in step with its security value, adding or removing only the
 * difference. ChangeSecurity keeps security between the starting value and 99. Roaming with a
 * recruit calls the base spot logic, then registers the district with PrepLogic for timed steps.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Heist
{
    public class District : PrepActionSpot
    {
        /// <summary>
        /// SetupDistrictWithKnowSpawnLocations replaces whatever this public array held with the
        /// object's children.
        /// </summary>
        public Transform[] districtSpawnLocations;

        private int security;
        private int richnessLevel;
        private int totalNumberOfLocations;
        private int lowestSecurityLevel;
        private int districtID;
        /// <summary>
        /// The margin kept between a random point and the edge of its grid cell in
        /// SetupDistrictWithRandomLocations.
        /// </summary>
        private float borderOfDistrictCell = 2.5f;
        /// <summary>
        /// SetupDistrict overwrites this default.
        /// </summary>
        private int numberOfStartingLocations = 2;
        /// <summary>
        /// Holds ground coordinates: the Vector2 y component carries world z.
        /// </summary>
        private Vector2[] spawnLocations;
        /// <summary>
        /// The star and marker placement reads this, but only SetupDistrictWithRandomLocations
        /// assigns it.
        /// </summary>
        private Vector3 sizeOfDistrict;
        private List<GameObject> districtLoctions = new List<GameObject>();
        private List<GameObject> knownLocations = new List<GameObject>();
        /// <summary>
        /// SetupDistrict makes this the same list object as districtLoctions, so removing from one
        /// removes from the other.
        /// </summary>
        private List<GameObject> unknownLocations;
        private GameObject securityStar;
        /// <summary>
        /// Holds every spawned star; the richness marker methods also add to and remove from this
        /// same list.
        /// </summary>
        private List<GameObject> starList;
        private GameObject richnessMarker;
        private List<GameObject> richnessMarkerList;

        // Use this for initialization
        void Start()
        {
            // The district's own mesh is hidden; only its spawned markers and stars show.
            GetComponent<Renderer>().enabled = false;
        }

        // Update is called once per frame
        void Update()
        {
            // Cheap once settled, because SpawnStar only creates or destroys when the wanted count
            // changes.
            SecurityGraphics();
        }
        /// <summary>
        /// The order matters: spawn points must exist before locations are made, and locations must
        /// exist before any can be revealed.
        /// </summary>
        public void SetupDistrict(int newDistrictID,int newSecurity, int newRichnessLevel, int newTotalNumberOfLocations, int newNumberOfStartingLocations)
        {
            districtID = newDistrictID;
            connectedDistrictID = newDistrictID;
            security = newSecurity;
            richnessLevel = newRichnessLevel;
            totalNumberOfLocations = newTotalNumberOfLocations;
            // This starting value becomes the floor that ChangeSecurity never goes below.
            lowestSecurityLevel = newSecurity;

            numberOfStartingLocations = newNumberOfStartingLocations;
            
            SetupDistrictWithKnowSpawnLocations();

            //Create DistrictLocations.
            List<Vector2> spawnList = new List<Vector2>(spawnLocations);

            // Each pass takes a random remaining point and removes it, so no two locations share a
            // point. The count therefore must not exceed the number of children; with 6 children
            // and 5 locations, one point stays empty.
            for (int i = 0; i < totalNumberOfLocations; i++)
            {
                int spawnLocationsIndex = Random.Range(0, spawnList.Count);
                districtLoctions.Add(CreateLocation(spawnList[spawnLocationsIndex]));
                spawnList.RemoveAt(spawnLocationsIndex);
            }

            unknownLocations = districtLoctions;

            RevealStartingDistrictLocations();
            SetupInteractionMenu();

            LoadSecurityGraphics();
        }

        private void SetupDistrictWithKnowSpawnLocations()
        {

            // This reads the children at call time. It has to run before CreateLocation parents
            // new markers here, or they would be taken as spawn points.
            districtSpawnLocations = new Transform[transform.childCount];
            for (int i = 0; i < transform.childCount; i++)
            {
                districtSpawnLocations[i] = transform.GetChild(i);
            }

            spawnLocations = new Vector2[districtSpawnLocations.Length];
            for (int i = 0; i < districtSpawnLocations.Length; i++)
            {
                
                Vector2 position = new Vector2(districtSpawnLocations[i].position.x, districtSpawnLocations[i].position.z);
                spawnLocations[i] = position;
                // Unity defers Destroy to the end of the frame; the position has already been
                // copied.
                Destroy(districtSpawnLocations[i].gameObject);
            }
        }


        private void SetupDistrictWithRandomLocations()
        {
			sizeOfDistrict = transform.Find ("DistrictGraphics").GetComponent<Renderer> ().bounds.size;

            // With 5 locations, ceil(sqrt 5) is 3, plus 1 gives 4, so the grid has 3 by 3 = 9
            // inner points.
            int sqrtOf = (int)Mathf.Ceil(Mathf.Sqrt(totalNumberOfLocations)) + 1 ;

            spawnLocations = new Vector2[ (sqrtOf-1)*(sqrtOf-1)];

            int loactionSpawnCount = 0;
            for (int x = 1; x < sqrtOf; x++)
            {
                for (int y = 1; y < sqrtOf; y++)
                {
                    // This puts the grid line at width/sqrtOf*x, centred on zero. With width 40
                    // and sqrtOf 4, x=1 gives 10-20 = -10.
                    float  newX = (sizeOfDistrict.x / sqrtOf * x) - (sizeOfDistrict.x / 2);
                    float newY = (sizeOfDistrict.z  / sqrtOf * y) - (sizeOfDistrict.z  / 2);

                    // The jitter spans ±(cell − border). For a cell of 10 and a border of 2.5,
                    // that is a random offset from -7.5 to 7.5.
                    float signedBorderX = Random.Range(borderOfDistrictCell - (sizeOfDistrict.x / sqrtOf), (sizeOfDistrict.x / sqrtOf) - borderOfDistrictCell);
                    float signedBorderY = Random.Range(borderOfDistrictCell - (sizeOfDistrict.z / sqrtOf), (sizeOfDistrict.z / sqrtOf) - borderOfDistrictCell);
                    newX = newX + signedBorderX;
                    newY = newY + signedBorderY;
					spawnLocations[loactionSpawnCount] = new Vector2(newX, newY);
                    loactionSpawnCount++;

                }
            }
        }

        private void RevealStartingDistrictLocations()
        {
            // Everything is hidden first; the list is in random creation order, so the revealed
            // ones are a random pick.
            foreach (GameObject g in unknownLocations)
            {
                g.SetActive(false);
            }


            for (int i = 0; i < numberOfStartingLocations; i++)
            {
                RevealNewLocation();
            }

        }

        public bool RevealNewLocation()
        {

            // Returns false once every location is known, so callers can tell that nothing was
            // left to reveal.
            if (knownLocations.Count < totalNumberOfLocations)
            {
                // This moves the first hidden location into the known list. Since unknownLocations
                // is the same list as districtLoctions, that list shrinks too.
                knownLocations.Add(unknownLocations[0]);
                unknownLocations[0].SetActive(true);
                unknownLocations.RemoveAt(0);
                return true;
            }
            else
            {
                return false;
            }


        }



        private GameObject CreateLocation(Vector2 newPosition)
        {

            // The marker is parented to the district. Its world position is then set from the
            // point, with Vector2 y used as z, at height 0.7.
            GameObject newActionSpot = Instantiate(Resources.Load("ActionSpotMarker"), new Vector3(0, 0.7f, 0), Quaternion.identity, transform) as GameObject;
            newActionSpot.transform.position = new Vector3(newPosition.x, 0.7f, newPosition.y);
            newActionSpot.transform.localScale = Vector3.one * 0.015f;


            // Random.Range with ints excludes the max, so this gives 0 or 1. A 1 is rerolled, so
            // RobSpot comes out 3 times in 4 and BuyEquipmentSpot 1 time in 4.
            int spotType = Random.Range(0, 2);
            if (spotType == 1)
            {
                spotType = Random.Range(0, 2);
            }

            PrepActionSpot prepActionSpot;   
            switch (spotType)
            {

                case 0:
                    prepActionSpot = newActionSpot.AddComponent<RobSpot>();
                    break;
                case 1:
                    prepActionSpot = newActionSpot.AddComponent<BuyEquipmentSpot>();
                    break;
                default:
                    prepActionSpot = newActionSpot.AddComponent<RobSpot>();
                    break;
            }

            // Each spot receives the district ID and its ground coordinates.
            prepActionSpot.Setup(districtID, newPosition.x, newPosition.y);

            return newActionSpot;
        }
        
        public override bool TimeStep()
        {
            return base.TimeStep();
        }

        public override void RoamDistrictwithRecruit(Recruit recruit)
        {
            base.RoamDistrictwithRecruit(recruit);
            LockRecruitToActionSpot(recruit);
           
                // For example, if roamDistrict were 30 and Brawl 5, this gives 30 + (3−5)*5 = 20
                // minutes. A Brawl below 3 adds time.
                requiredMinutes = (int)(roamDistrict + (3-recruit.Stats.Brawl) * 5);

            // A high Brawl can push the result to zero or below; one minute is the floor.
            if (requiredMinutes <= 0)
            {
                requiredMinutes = 1;
            }
            Debug.Log(requiredMinutes);

            // Once registered, PrepLogic drives TimeStep for the roam.
            Manager<PrepLogic>.Instance.AddTimeDependentAction(this);
        }       
        public int GetSecurityLevel()
        {
            return security;
        }
        public int GetRichnessLevel()
        {
            return richnessLevel;
        }

        /// <summary>
        /// Example: with security 30, a floor of 28 and a change of -3, the result is 27, which is
        /// raised to 28.
        /// </summary>
        public void ChangeSecurity(int newValue)
        {

            security += newValue;

            if(security < lowestSecurityLevel)
            {
                security = lowestSecurityLevel;
            }
            else if(security > 99)
            {
                security = 99;
            }


        }

        /// <summary>
        /// Districts offer only the one Roaming action; the sprite is loaded lazily on first use.
        /// </summary>
        public override void SetupInteractionMenu()
        {
            if (reconDistrictSprite == null)
            {
                LoadSprite();
            }

            options = new Interactable.Action[]
          {
                new Interactable.Action(reconDistrictColor, reconDistrictSprite,reconDistrictTitle,ActionType.Roaming)
          };
        }

        /// <summary>
        /// Picks the star count in bands of 20: below 20, negatives included, gives 0, and 45 gives
        /// 2. The template is loaded here if Update runs before SetupDistrict.
        /// </summary>
        private void SecurityGraphics()
        {
            if(securityStar == null)
            {
                LoadSecurityGraphics();
            }
            if (security < 20)
            {
                SpawnStar(0);
            }
            else if ( security >= 20 && security < 40)
            {
                SpawnStar(1);
            }
            else if (security >= 40 && security < 60)
            {
                SpawnStar(2);
            }
            else if (security >= 60 && security < 80)
            {
                SpawnStar(3);
            }
            else if (security >= 80 && security < 100)
            {
                SpawnStar(4);
            }
            else if (security <= 100)
            {
                SpawnStar(5);
            }

        }

        private void SpawnStar(int totalAmountOfstars)
        {
            if (starList == null) {
                starList = new List<GameObject>();
            }

            // Becomes the difference from the stars already shown. For example, a target of 3 with
            // 1 shown gives 2 to add, and a target of 0 with 2 shown gives -2.
            totalAmountOfstars -= starList.Count;
            
            if (totalAmountOfstars < 0)
            {
                RemoveStar(-totalAmountOfstars);

            } else
            {
                

                for (int i = 0; i < totalAmountOfstars; i++)
                {
                    GameObject star = Instantiate(securityStar, transform.position, Quaternion.identity);
                    star.name = this.name + "SecurityStar" + i;
                    star.SetActive(true);
                    star.transform.Rotate(new Vector3(90, 0, 0));
                    star.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
                    // Each new star sits 1.5 units right of the previous one, since the count
                    // grows as stars are added.
                    star.transform.localPosition += new Vector3((starList.Count) * 1.5f, 0, 0.5f - (sizeOfDistrict.z/3));
                    // The star is positioned before it has a parent, so the offsets are world
                    // units; the parent is set afterwards, keeping that placement.
                    star.transform.parent = gameObject.transform;
                    starList.Add(star);

                }

            }
        } 

        private void RemoveStar(int stars)
        {
            // The rightmost stars go, so the rest keep their places.
            for (int i = 0; i < stars; i++)
            {
                Destroy(starList[starList.Count - 1 - i]);
            }
            // Entries are pruned by Unity's null comparison for destroyed objects, not by index.
            starList.RemoveAll(item => item == null);
        }

        private void LoadSecurityGraphics()
        {
            securityStar = new GameObject();
            // Only a template: the stars are its shown copies.
            securityStar.SetActive(false);
           Sprite securitySprite = Resources.Load<Sprite>("DistrictsImages/star");
           
            // Without the sprite, the template has no renderer, so the stars still get counted but
            // show nothing.
            if (securitySprite == null)
            {
                Debug.Log("Could not load resource for in LoadSecurityGraphics()");
            } else
            {
           SpriteRenderer securitySpriteRenderer = securityStar.AddComponent<SpriteRenderer>();
           securitySpriteRenderer.sprite = securitySprite;
            }






        }
        /// <summary>
        /// Uses the same 20-wide bands as SecurityGraphics, applied to richnessLevel.
        /// </summary>
        private void RichnessGraphics()
        {
            if (richnessMarker == null)
            {
                LoadRichness();
            }
            if (richnessLevel < 20)
            {
                SpawnRichnessMarker(0);
            }
            else if (richnessLevel >= 20 && richnessLevel < 40)
            {
                SpawnRichnessMarker(1);
            }
            else if (richnessLevel >= 40 && richnessLevel < 60)
            {
                SpawnRichnessMarker(2);
            }
            else if (richnessLevel >= 60 && richnessLevel < 80)
            {
                SpawnRichnessMarker(3);
            }
            else if (richnessLevel >= 80 && richnessLevel < 100)
            {
                SpawnRichnessMarker(4);
            }
            else if (security <= 100)
            {
                SpawnRichnessMarker(5);
            }

        }

        private void SpawnRichnessMarker(int totalAmountOfstars)
        {
            // Counts against starList, the same list the security stars use.
            if (starList == null)
            {
                starList = new List<GameObject>();
            }

            totalAmountOfstars -= starList.Count;

            if (totalAmountOfstars < 0)
            {
                RemoveRichnessMarker(totalAmountOfstars);

            }
            else
            {


                for (int i = 0; i < totalAmountOfstars; i++)
                {
                    GameObject star = Instantiate(richnessMarker, transform.position, Quaternion.identity);
                    star.name = this.name + "RichnessMarker" + i;
                    star.transform.Rotate(new Vector3(90, 0, 0));
                    star.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
                    // Markers sit 2 units apart on a row below the star row.
                    star.transform.localPosition += new Vector3(i * 2, 0,  -0.5f - (sizeOfDistrict.z / 3));
                    star.transform.parent = gameObject.transform;
                    starList.Add(star);

                }

            }
        }

        private void RemoveRichnessMarker(int stars)
        {
            // Destroys from the front of the shared list.
            for (int i = 0; i < stars; i++)
            {
                Destroy(starList[i]);
            }
            starList.RemoveAll(item => item == null);
        }

        private void LoadRichness()
        {
            richnessMarker = new GameObject();
            Sprite richnessSprite = Resources.Load<Sprite>("DistrictsImages/money-stack");

            if (richnessSprite == null)
            {
                Debug.Log("Could not load resource for in LoadRichness()");
            }
            else
            {
                SpriteRenderer richnessSpriteRenderer = richnessMarker.AddComponent<SpriteRenderer>();
                richnessSpriteRenderer.sprite = richnessSprite;
            }
        }


        void LoadSprite()
        {

            // Provides the recon icon for the district's only menu action.
            reconDistrictSprite = Resources.Load<Sprite>("PlaceActionsImages/masked-square");

        }




    }
}
