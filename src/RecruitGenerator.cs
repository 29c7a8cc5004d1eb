/*
 * Builds random recruits from name, occupation and trait lists loaded from CSV resources on awake.
 * Each GenerateCharacter call takes the next sequential ID and picks sex, name and occupation. It
 * fills the shared traits array with the occupation's fixed traits and then random ones, derives
 * stats, and writes a backstory from the name, occupation and a trait. The parameterless overload
 * sizes a random stat pool from the player's Rep and prices the recruit from it; the rep overload
 * builds stats from the occupation row and charges a fixed price.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Heist {
    
    [RequireComponent(typeof(FaceGenerator))]
    public class RecruitGenerator : Manager<RecruitGenerator> {
            private string[] femaleFirstNames;
            private string[] maleFirstNames;
            private string[] nicknames;
            private string[] lastNames; 
            /// <summary>
            /// Shared scratch array: each GenerateCharacter call replaces it before generateTraits
            /// writes into it by index, and generateBackstory reads its length.
            /// </summary>
            private string[] traits;

            private string[] positiveTraits;
            private string[] neutralTraits;
            private string[] negativeTraits;

            /// <summary>
            /// Length of the traits array; the occupation's fixed traits count toward it.
            /// </summary>
            private int numberOfTraits = 4;

            /// <summary>
            /// Rows of the occupations CSV: column 0 is the name, columns 1 and 2 are read as base
            /// Brawl and Stealth, and columns from 6 on list fixed traits, with "0" meaning none.
            /// </summary>
            private string[][] occupations;

            /// <summary>
            /// Counter behind generateIntId; IDs start at 1 and go up by one per recruit within
            /// this generator instance.
            /// </summary>
            private int currentIdNumber = 0;
            
            protected override void onAwake() {
                femaleFirstNames = CSVUtilities.stringToArr(((TextAsset)Resources.Load("CSVs/FemaleFirstNamesCSV")).text);
                maleFirstNames = CSVUtilities.stringToArr(((TextAsset)Resources.Load("CSVs/MaleFirstNamesCSV")).text);
                lastNames = CSVUtilities.stringToArr(((TextAsset)Resources.Load("CSVs/LastNamesCSV")).text);
                nicknames = CSVUtilities.stringToArr(((TextAsset)Resources.Load("CSVs/NicknamesCSV")).text);
                occupations = CSVUtilities.csvTo2dArray(((TextAsset)Resources.Load("CSVs/OccupationsCSV")).text);

                positiveTraits = CSVUtilities.stringToArr(((TextAsset)Resources.Load("CSVs/PositiveTraitsCSV")).text);
                neutralTraits = CSVUtilities.stringToArr(((TextAsset)Resources.Load("CSVs/NeutralTraitsCSV")).text);
                negativeTraits = CSVUtilities.stringToArr(((TextAsset)Resources.Load("CSVs/NegativeTraits")).text);
            }

            public Recruit GenerateCharacter() {
                int id = generateIntId();
                RecruitSex sex = generateSex();
                RecruitName name = generateName(sex);
                string occupation = generateOccupation();
                // Must come before generateTraits, which writes into this array by index.
                traits = new string[numberOfTraits];
                RecruitTrait[] traitArr = generateTraits(occupation);
                // Example with Rep 5: minStat is -5, raised to 1, and maxStat is (5 + 5 + 10) *
                // 1.5 = 30, so statpool falls in 1 to 29 because the int Random.Range excludes its
                // upper bound. With Rep 20 the range is 10 to 39 after the cap at 40.
                int minStat = Manager<PlayerResources>.Instance.Rep - 10;
                int maxStat = (int)((Manager<PlayerResources>.Instance.Rep + Manager<PlayerResources>.Instance.Rep + 10) * 1.5f);
                if(minStat < 1) {minStat = 1;}
                if(maxStat > 40) {maxStat = 40;}
                int statpool = Random.Range(minStat, maxStat);
                RecruitStats stats = generateStats(statpool);
                string backstory = generateBackstory(name, new float[] {stats.Brawl, stats.Stealth, stats.Tech, stats.REP}, occupation, traitArr);
                float heat = 0;
                float cut = generatecut(statpool);
                // Example with statpool 8: REP is 8 / 4 = 2, so (2 * 8)^2 / 0.5 = 512, which
                // raised to 0.9 is about 274, giving a price of about 294. The cut for the same
                // pool is 8 * 20 = 160.
                float price = Mathf.Pow(Mathf.Pow((stats.REP * statpool), 2f) / 0.5f, 0.9f) + 20;
                int[] face = generateFace();

                Recruit recruit = new Recruit (
                    id,
                    name,
                    stats,
                    traitArr,
                    sex,
                    backstory,
                    cleanOccupation(occupation),
                    cut,
                    price,
                    face)
                {Heat = heat};

                return recruit;
            }

            public Recruit GenerateCharacter(int rep) {
                int id = generateIntId();
                RecruitSex sex = generateSex();
                RecruitName name = generateName(sex);
                string occupation = generateOccupation();
                traits = new string[numberOfTraits];
                RecruitTrait[] traitArr = generateTraits(occupation);
                RecruitStats stats = generateStats(occupation, rep);
                string backstory = generateBackstory(name, new float[] {stats.Brawl, stats.Stealth, stats.Tech, stats.REP}, occupation, traitArr);
                // Heat and cut both scale with rep: a rep of 4 gives heat 40 and a cut of 4 / 40 =
                // 0.1, while the price is fixed at 100.
                float heat = stats.REP * 10;
                float cut = generatecut(stats);
                int[] face = generateFace();

                Recruit recruit = new Recruit (
                    id,
                    name,
                    stats,
                    traitArr,
                    sex,
                    backstory,
                    cleanOccupation(occupation),
                    cut,
                    100f,
                    face)
                {Heat = heat};

                return recruit;
            }

            private int generateIntId() {
                currentIdNumber++;
                return currentIdNumber;
            }

            private string generateId() {
                string source = "abcdefghijklmnopqrstuvwxyz1234567890";
                char[] cSource = source.ToCharArray();
                char[] id = new char[6];
                for (int i = 0; i < 6; i++) {
                    id[i] = cSource[Random.Range(0, cSource.Length)];
                }
                return new string(id);
            }

            private RecruitSex generateSex() {
                // The int Random.Range excludes the maximum, so this yields 0 or 1 with equal
                // odds.
                return Random.Range(0, 2) == 0 ? RecruitSex.Male : RecruitSex.Female;
            }

            private RecruitName generateName(RecruitSex sex) {
                string[] nameArr = sex == RecruitSex.Female ? femaleFirstNames : maleFirstNames;

                string firstName = nameArr[Random.Range(0, nameArr.Length)];
                string nickname = nicknames[Random.Range(0, nicknames.Length)].Replace("_", " ");
                string lastName = lastNames[Random.Range(0, lastNames.Length)];

                return new RecruitName(firstName, nickname, lastName);
            }

            private string generateOccupation() {
                // Row 0 is skipped as the header; column 0 holds the occupation name, kept as in the
                // CSV so the trait and stat lookups find its row.
                return occupations[Random.Range(1, occupations.Length)][0];
            }

            private string cleanOccupation(string occupaiton) {
                return occupaiton.Replace("_", " ").Replace("#", "-");
            }

            private RecruitTrait[] generateTraits(string prevOccupation) {
                int incr = 0;

                // Copies, so removing picked traits below never shrinks the loaded lists that
                // later recruits draw from.
                List<string> possiblePositiveTraits = new List<string>(positiveTraits);
                List<string> possibleNeutralTraits = new List<string>(neutralTraits);
                List<string> possibleNegativeTraits = new List<string>(negativeTraits);

                List<string> currentTraitsOptions = new List<string>();
                List<List<string>> traitsOptions = new List<List<string>>();

                traitsOptions.Add(possiblePositiveTraits);
                traitsOptions.Add(possibleNeutralTraits);
                traitsOptions.Add(possibleNegativeTraits);             

                int category;
                int trait;

               // Each row whose name matches adds its non-"0" trait columns from index 6 on. The
               // row must supply at most numberOfTraits of them, or writing traits[incr] runs past
               // the array.
               for(int j = 0; j < occupations.Length; j++) {
                    if(occupations[j][0] == prevOccupation) {
                        for (int h = 6; h < occupations[j].Length; h++) {
                            if (occupations[j][h] != "0") {
                                traits[incr] = occupations[j][h];
                                incr++;
                            }
                        }
                    }
                }
                // Fills the remaining slots. A category is picked with equal odds, then a trait
                // within it, and that trait is removed from the category's copy so this recruit
                // cannot draw it twice.
                for(int i = incr; i < traits.Length; i++) {
                    category = Random.Range(0, traitsOptions.Count); 
                    trait = Random.Range(0, traitsOptions.ElementAt(category).Count);
                    currentTraitsOptions = traitsOptions.ElementAt(category);

                    traits[incr] = currentTraitsOptions.ElementAt(trait);

                    currentTraitsOptions.RemoveAt(trait);

                    incr++;
                }

                // cleanTraits edits the shared traits array in place, and then each name is
                // wrapped in a RecruitTrait.
                return cleanTraits(traits).Select(traitName => new RecruitTrait(traitName)).ToArray();
            }

            private string[] cleanTraits(string[] traits) {
                for (int i = 0; i < traits.Length; i++) {
                    traits[i] = traits[i].Replace("_", " ");
                    // Strips every round bracket, so "(X)" becomes "X".
                    traits[i] = Regex.Replace(traits[i], @"[()]", string.Empty);
                    traits[i] = traits[i].Replace("#", "-");
                }
                return traits;
            }

            private RecruitStats generateStats(int statpool) {
                float[] newStats = new float[4];

                // Each point goes to Brawl, Stealth or Tech with equal odds; Random.Range(0, 3)
                // never picks REP.
                for(int i = 0; i < statpool; i++) {
                    int randomStat = Random.Range(0, 3);
                    newStats[randomStat]++;        
                }
                // Integer division: a pool of 10 gives REP 2, and a pool under 4 gives 0, raised
                // to 1. With GenerateCharacter's pool of at most 39, REP stays between 1 and 9.
                newStats[3] = Mathf.Clamp(statpool / 4, 1, 20);

                return new RecruitStats(newStats);
            }

            private RecruitStats generateStats(string occupation) {
                float[] newStats = new float[6];
                int endPoint = 0;
                int rand = 0;
                

                for(int i = 0; i < occupations.Length; i++) {
                    if(occupations[i][0] == occupation) {
                        for(int j = 1; j < 5; j++) {
                            newStats[j - 1] += float.Parse(occupations[i][j]);
                        }
                    }
                }

                newStats[4] = Random.Range(0, 10);
                if(newStats[4] > 10) {
                    newStats[4] = 10;
                }

                if(newStats[4] < 3) {
                    endPoint = 10;
                }
                else if(newStats[4] < 5) {
                    endPoint = 12;
                }
                else if(newStats[4] < 7) {
                    endPoint = 14;
                }
                else if(newStats[4] < 9) {
                    endPoint = 16;
                }
                else {
                    endPoint = 20;
                }

                for(int i = 0; i < endPoint; i++) {
                    rand = Random.Range(0, newStats.Length);
                    
                    if(rand != 4) {
                        if(newStats[rand] <= 9) {
                            newStats[rand] = newStats[rand] + 1;
                        }
                        else {
                            i--;
                        }
                    }
                    else {
                        i--;
                    }
                }

                newStats[5] = Random.Range(2, 8);

                return new RecruitStats(newStats); 
            }

            private RecruitStats generateStats(string occupation, float rep) {
                float[] newStats = new float[4];
                int endPoint = 0;
                int rand = 0;
                
                // Adds columns 1 and 2 of the matching row to Brawl and Stealth, while Tech starts
                // at 0. An unmatched occupation leaves both at 0, and duplicate rows add together.
                for(int i = 0; i < occupations.Length; i++) {
                    if(occupations[i][0] == occupation) {
                        for(int j = 1; j < 3; j++) {
                            newStats[j - 1] += float.Parse(occupations[i][j]);
                        }
                    }
                }

                newStats[3] = rep;

                // Higher rep earns more bonus points: rep 6 falls in the under-7 band and gets 14,
                // and any rep of 9 or more gets 20.
                if(newStats[3] < 3) {
                    endPoint = 10;
                }
                else if(newStats[3] < 5) {
                    endPoint = 12;
                }
                else if(newStats[3] < 7) {
                    endPoint = 14;
                }
                else if(newStats[3] < 9) {
                    endPoint = 16;
                }
                else {
                    endPoint = 20;
                }

                // Bonus points go to Brawl, Stealth and Tech only, so REP stays at rep. Rolls that
                // land on a full stat are retried by stepping i back, so each stat stops gaining at 10.
                for(int i = 0; i < endPoint; i++) {
                    // Each stat stops gaining above 9, so the three hold about 30 points at most.
                    // If endPoint exceeds the room left under that cap after the base values, no
                    // roll succeeds and the loop does not end.
                    rand = Random.Range(0, 3);
                    
                    if(rand != 4) {
                        if(newStats[rand] <= 9) {
                            newStats[rand] = newStats[rand] + 1;
                        }
                        else {
                            i--;
                        }
                    }
                    else {
                        i--;
                    }
                }

                return new RecruitStats(newStats); 
            }

            private float generatecut(int statpool) {
                return statpool * 20;
            }

            private float generatecut(RecruitStats stats) {
                // Float division: REP 8 gives a cut of 0.2.
                return stats.REP / 40;
            }

            private string generateBackstory(RecruitName name, float[] stats, string occupation, RecruitTrait[] traitArr) {
                string reason = " ";

                float[] statsTemp = new float[stats.Length];
                stats.CopyTo(statsTemp, 0);
                statsTemp[3] = -1;
                // The first trait beginning with "2" supplies the reason, with every "2" removed,
                // so a trait "2X" reads "I X". Without such a trait the reason is "reasons".
                for (int i = 0; i < traits.Length; i++) {
                    if (traitArr[i].Trait.StartsWith("2") && reason == " ") {
                        reason = "I " + traitArr[i].Trait.Replace("2", string.Empty);
                    }
                }
                if (reason == " ") {
                    reason = "reasons";
                }
                // The occupation is cleaned and its first letter lowered to fit mid-sentence; the
                // nickname is left out.
                return "I'm " + name.NoNickname + ", a former " + CSVUtilities.firstCharToLower(cleanOccupation(occupation)) + ". When I lost my job because " + reason + ", I turned to organised crime.";
            }

            private int[] generateFace() {
                // Each entry indexes one FaceGenerator list and is drawn from 0 up to that list's
                // count minus one; entry 4 is always 0.
                int[] face = new int[8];
                face[0] = Random.Range(0, Manager<FaceGenerator>.Instance.faceAssets.faceBases.Count);
                face[1] = Random.Range(0, Manager<FaceGenerator>.Instance.faceAssets.hairStyles.Count);
                face[2] = Random.Range(0, Manager<FaceGenerator>.Instance.faceAssets.eyebrowsList.Count);
                face[3] = Random.Range(0, Manager<FaceGenerator>.Instance.faceAssets.facialHairStyles.Count);
                face[4] = 0;
                face[5] = Random.Range(0, Manager<FaceGenerator>.Instance.faceAssets.shirts.Count);
                face[6] = Random.Range(0, Manager<FaceGenerator>.Instance.BackgroundsPalette.Count);
                face[7] = Random.Range(0, Manager<FaceGenerator>.Instance.faceAssets.extras.Count);

                return face;
            }
    }
}
