/*
 * Sets up the four scene districts with random richness, security and location counts, and lowers
 * every district's security a little after each 360 time steps. PrepLogic calls TimeStep as a
 * system time action. When the count reaches the limit, the drop runs half a second later through
 * Invoke, and LowerSecurityInDistricts registers the controller again. Districts are kept in an
 * array indexed by the ID each one was given.
 */
using UnityEngine;

namespace Heist
{
    /// <summary>
    /// 
    /// Controlls the different districts,
    /// sets them up,
    /// lowers their secuirity levels
    /// 
    /// 
    /// </summary>
    public class DistrictController : Manager<DistrictController>, ITimeAction
    {
        //Private values
        private int currentMinutes;
        /// <summary>
        /// Counted in TimeStep calls.
        /// </summary>
        private int timeUntilSecurityFalls = 360;
        /// <summary>
        /// Added to richness to make security, with an exclusive max, so the offset runs from -5 to
        /// 24.
        /// </summary>
        private int minSecurity = -5;
        private int maxSecurity = 25;

        /// <summary>
        /// Richness runs from 14 to 31, since the int max is exclusive.
        /// </summary>
        private int minRichness = 14;
        private int maxRichness  = 32;

        /// <summary>
        /// Gives 5 to 8 locations per district.
        /// </summary>
        private int minLocations = 5;

        private int maxLocations = 9;
        private District[] districts;
       
        void Start()
        {
            FindDistricts(4);
            Manager<PrepLogic>.Instance.AddSystemTimeDependentAction(this);
        }

        /// <summary>
        /// Find the districts in the scene and set them up. 
        /// </summary>
        public void FindDistricts(int numberOfDistricts)
        { 
        districts = new District[numberOfDistricts];



       for (int i = 0; i < numberOfDistricts; i++)
            {
                int newRichness = Random.Range(minRichness, maxRichness);
                // Example: richness 20 with an offset of -5 gives security 15. Across all cases,
                // starting security spans 9 to 55.
                int newSecurity = newRichness + Random.Range(minSecurity, maxSecurity);
                int newLocations = Random.Range(minLocations, maxLocations);
                // The scene must hold objects named District0 up to District(n−1), each with a
                // District component.
                districts[i] = GameObject.Find("District" + (i)).GetComponent<District>();
                // Later districts start with more revealed locations: District0 shows 1 and
                // District3 shows 4.
                districts[i].SetupDistrict(i, newSecurity, newRichness, newLocations, i + 1);

            }

        }

    

        public void CreateDistrictsInFourSquares(int numberOfDistricts)
        {
            districts = new District[numberOfDistricts];





            for (int i = 0; i < numberOfDistricts; i++)
            {
                int newRichness = Random.Range(minRichness, maxRichness);
                int newSecurity = newRichness + Random.Range(minSecurity, maxSecurity);
                int newLocations = Random.Range(minLocations, maxLocations);
                int x = 1;
                int z = 1;
                // i=0 gives quarter (1,3), i=1 gives (3,3), i=2 gives (1,1) and i=3 gives (3,1),
                // which are the quadrant centres.
                if(i < 2)
                {
                    z = 3;
                }
                if((i + 1) % 2 == 0)
                {
                    x = 3;

                }
                Vector3 sizeOfDistrict = GameObject.FindGameObjectWithTag("Ground").GetComponent<Renderer>().bounds.size;
                // With a ground width of 40, x=1 gives 10−20 = -10 and x=3 gives 30−20 = 10.
                float newX = (sizeOfDistrict.x / 4 * x) - (sizeOfDistrict.x / 2);
                float newY = (sizeOfDistrict.z / 4 * z) - (sizeOfDistrict.z / 2);

                Vector3 position = new Vector3(newX, 0.38f, newY);
                GameObject newDistrict =  Instantiate(Resources.Load("District"), position, Quaternion.identity) as GameObject;
                newDistrict.name = "District" + i;
                // The District component is added at runtime, so the prefab's children become its
                // spawn points.
                districts[i] = newDistrict.AddComponent<District>();
                districts[i].SetupDistrict(i, newSecurity, newRichness, newLocations, i + 1);
                
            }

        }

        public District GetDistrictFromID(int idNumber)
        {
            // The ID is the array index, because each district got i as its ID.
            return districts[idNumber];
        }

        /// <summary>
        /// Decrease the security level to the different districts 
        /// </summary>
        private void LowerSecurityInDistricts()
        {

            foreach (District d in districts)
            {
               // Each district loses 2 or 3 points, not below its starting security.
               int securityDrop = Random.Range(2, 4);
                d.ChangeSecurity(-securityDrop);
            }

            // Registers the controller again after each drop, as Start did.
            Manager<PrepLogic>.Instance.AddSystemTimeDependentAction(this);
        }

        //Get the Time step and raise time untill security falls and then lower security.
        public bool TimeStep()
        {
            currentMinutes++;
            if(currentMinutes == timeUntilSecurityFalls)
            {
                // Invoke finds the method by its name string, so renaming LowerSecurityInDistricts
                // would silently stop the drop.
                Invoke("LowerSecurityInDistricts", 0.5f);
                currentMinutes = 0;
                return true;
            }
            return false;
        }


    }

}
