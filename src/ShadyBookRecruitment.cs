/*
 * Keeps a roster of generated recruits sorted by ascending REP and pages it through three fixed UI
 * panels, three recruits per page. Innitiate must run first, and OpenRecruitment and
 * ClearRecruitment call it themselves while recruitmentPanel is still null. Page changes and
 * OpenRecruitment redraw the panels through AddRecruitInfoToPanel. They also set each
 * RecruitButton's interactable state from free roster spots, the recruited flag and tutorial mode.
 * RecruitButton hires a recruit and charges its sign-on cost, and TimeStep, as an ITimeAction,
 * regenerates the whole roster once its minute counter reaches the week length taken from
 * PrepLogic.
 */
using UnityEngine;
using UnityEngine.UI;
using UI = Heist.UI;

namespace Heist
{
    public class ShadyBookRecruitment : Manager<ShadyBookRecruitment>, ITimeAction
    {

        [SerializeField]
        private Text pageNumbers;
        /// <summary>
        /// Minutes between roster refreshes; the 3600 default only holds until Innitiate replaces
        /// it with PrepLogic's weekLenght.
        /// </summary>
        private int requiredMinutes = 3600;

        /// <summary>
        /// Three panel slots, indexed 0 to 2 by their position on the page; the paging loops assume
        /// numberOfRecruitsPerPage equals this length.
        /// </summary>
        private GameObject[] recruitPanels = new GameObject[3];
        private int maxNumberOfPages;
        private int currentMinute = 0;
        /// <summary>
        /// The per-band counts are summed with extraRecruits in Innitiate to size the roster: 3 + 4
        /// + 2 + 1 + 1 + 8 = 19, which replaces the initial 14 of numberOfRecruits.
        /// </summary>
        private int numberOfRecruitsOn1 = 3;
        private int numberOfRecruitsOn2to4 = 4;
        private int numberOfRecruitsOn5to6 = 2;
        private int numberOfRecruitsOn7to8 = 1;
        private int numberOfRecruitsOn9plus = 1;
        private int extraRecruits = 8;
        private int numberOfRecruits = 14;
        private int numberOfRecruitsPerPage = 3;
        /// <summary>
        /// One-based page index; page p shows roster indices 3p - 3 to 3p - 1, so page 1 shows 0 to
        /// 2.
        /// </summary>
        private int currentPage = 1;


        /// <summary>
        /// Sized once in Innitiate and refilled in place by CreatePlayerRepLocalRoster, so its
        /// length stays fixed for the life of the object.
        /// </summary>
        private Recruit[] recruitRoster;
        GameObject recruitmentPanel;

        public void Innitiate()
        {
            // Every later Find for buttons and panels is relative to this object, so this path
            // must match the scene hierarchy.
            recruitmentPanel = transform.Find("ShadybookIndependentGraphics/InfoBackground/RecruitmentGraphics").gameObject; // RecruitmentGraphics

            // With 19 recruits and 3 per page, the float division gives 6.33 and CeilToInt rounds
            // it to 7 pages, the last of which holds only index 18.
            numberOfRecruits = numberOfRecruitsOn1 + numberOfRecruitsOn2to4 + numberOfRecruitsOn5to6 + numberOfRecruitsOn7to8 + numberOfRecruitsOn9plus + extraRecruits;

            //pages / numberOfRecruitsPerPage
            maxNumberOfPages = Mathf.CeilToInt(numberOfRecruits / ((float)numberOfRecruitsPerPage));

            recruitRoster = new Recruit[numberOfRecruits];

            CreatePlayerRepLocalRoster();

            recruitPanels[0] = recruitmentPanel.transform.Find("RecruitmentPanel0").gameObject;
            recruitPanels[1] = recruitmentPanel.transform.Find("RecruitmentPanel1").gameObject;
            recruitPanels[2] = recruitmentPanel.transform.Find("RecruitmentPanel2").gameObject;

            // The roster is filled before this loop, which reads its first three entries to draw
            // page 1.
            for (int i = 0; i < numberOfRecruitsPerPage; i++)
            {
                AddRecruitInfoToPanel(recruitPanels[i].transform, recruitRoster[i]);
            }
            

            // The start page is page 1, so there is no previous page; NextPageButton is left as
            // the scene has it.
            recruitmentPanel.transform.Find("PrevPageButton").GetComponent<Button>().interactable = false;
            // TimeStep compares its counter against this value, so the refresh interval is one
            // week as PrepLogic defines it.
            requiredMinutes = Manager<PrepLogic>.Instance.weekLenght;
        }

        private void CreateRosterOfAllReps()
        {

            for (int i = 0; i < recruitRoster.Length; i++)
            {
                if (numberOfRecruitsOn1 != 0)
                {
                    recruitRoster[i] = Manager<RecruitGenerator>.Instance.GenerateCharacter(1);
                    numberOfRecruitsOn1 -= 1;
                }
                else if (numberOfRecruitsOn2to4 != 0)
                {
                    recruitRoster[i] = Manager<RecruitGenerator>.Instance.GenerateCharacter(Random.Range(2, 5));
                    numberOfRecruitsOn2to4 -= 1;
                }
                else if (numberOfRecruitsOn5to6 != 0)
                {
                    recruitRoster[i] = Manager<RecruitGenerator>.Instance.GenerateCharacter(Random.Range(5, 7));
                    numberOfRecruitsOn5to6 -= 1;
                }
                else if (numberOfRecruitsOn7to8 != 0)
                {
                    recruitRoster[i] = Manager<RecruitGenerator>.Instance.GenerateCharacter(Random.Range(7, 9));
                    numberOfRecruitsOn7to8 -= 1;
                }
                else if (numberOfRecruitsOn9plus != 0)
                {
                    recruitRoster[i] = Manager<RecruitGenerator>.Instance.GenerateCharacter(Random.Range(9, 11));
                    numberOfRecruitsOn9plus -= 1;
                }
                else
                {
                    recruitRoster[i] = Manager<RecruitGenerator>.Instance.GenerateCharacter();
                }
            }

            System.Array.Sort(recruitRoster, (r1, r2) => r1.Stats.REP.CompareTo(r2.Stats.REP));
        }
        /// <summary>
        /// Fills every slot with an argument-less GenerateCharacter call and sorts ascending by
        /// REP, so index 0 is the lowest-REP recruit. In tutorial mode that recruit is set to Brawl
        /// 1, Stealth 0 and Tech 0, and the tutorial checks in this class enable only
        /// recruitRoster[0].
        /// </summary>
        public void CreatePlayerRepLocalRoster()
        {

            for (int i = 0; i < recruitRoster.Length; i++)
            {
                recruitRoster[i] = Manager<RecruitGenerator>.Instance.GenerateCharacter();
            }

            System.Array.Sort(recruitRoster, (r1, r2) => r1.Stats.REP.CompareTo(r2.Stats.REP));

            if (Manager<PrepLogic>.Instance.isTutorial)
            {
                recruitRoster[0].Stats.Brawl = 1.0f;
                recruitRoster[0].Stats.Stealth = 0.0f;
                recruitRoster[0].Stats.Tech = 0.0f;
            }
        }

        /// <summary>
        /// Redraws the three panels for currentPage without changing it, hiding slots past the
        /// roster end. Example: on page 7 of a 19-recruit roster, i runs from 18 to 20, so slot 0
        /// shows index 18 and slots 1 and 2 are hidden.
        /// </summary>
        public void UpdateRecruits()
        {
            int position = 0;
            for (int i = numberOfRecruitsPerPage * currentPage - numberOfRecruitsPerPage; i < numberOfRecruitsPerPage * currentPage; i++)
            {

                if (i > recruitRoster.Length - 1)
                {
                    recruitPanels[position].SetActive(false);
                    position++;
                    continue;
                }

                recruitPanels[position].SetActive(true);
                AddRecruitInfoToPanel(recruitPanels[position].transform, recruitRoster[i]);
                position++;

            }
        }

        /// <summary>
        /// Advances one page and redraws. Only the NextPageButton being disabled on the last page
        /// keeps currentPage at or below maxNumberOfPages.
        /// </summary>
        public void ShowNextPage()
        {
            recruitmentPanel.transform.Find("PrevPageButton").GetComponent<Button>().interactable = true;

            int position = 0;
            currentPage++;

            for (int i = numberOfRecruitsPerPage * currentPage - numberOfRecruitsPerPage; i < numberOfRecruitsPerPage * currentPage; i++)
            {

                if (i > recruitRoster.Length - 1)
                {
                    recruitPanels[position].SetActive(false);
                    position++;
                    continue;
                }

                recruitPanels[position].SetActive(true);
                AddRecruitInfoToPanel(recruitPanels[position].transform, recruitRoster[i]);
                position++;

            }
            //Last page check
            if ((currentPage * numberOfRecruitsPerPage) >= numberOfRecruits)
            {
                // On page 6 the check is 18 >= 19, which is false, so Next stays on; on page 7 it
                // is 21 >= 19, which disables it.
                recruitmentPanel.transform.Find("NextPageButton").GetComponent<Button>().interactable = false;
            }

            UpdatePagenumber();
        }
        /// <summary>
        /// Steps back one page and fills slots 2, 1, 0 from the page's highest index downward. No
        /// bounds check is needed because every page before the last is full, and SetActive(true)
        /// re-shows slots that a short last page hid.
        /// </summary>
        public void ShowPrevPage()
        {
            recruitmentPanel.transform.Find("NextPageButton").GetComponent<Button>().interactable = true;

            int position = 2;
            currentPage--;

            for (int i = numberOfRecruitsPerPage * currentPage - 1; i >= numberOfRecruitsPerPage * currentPage - numberOfRecruitsPerPage; i--)
            {

                recruitPanels[position].SetActive(true);
                AddRecruitInfoToPanel(recruitPanels[position].transform, recruitRoster[i]);
                position--;

            }

            //First Page check
            if (currentPage == 1)
            {
                recruitmentPanel.transform.Find("PrevPageButton").GetComponent<Button>().interactable = false;
            }

            UpdatePagenumber();
        }

        /// <summary>
        /// panelPosition comes from the clicked button's slot. The recruit is flagged, added to the
        /// player's roster and charged its InitialCost truncated to int, all before OpenRecruitment
        /// redraws, so the redraw sees the recruited flag and disables that button.
        /// </summary>
        public void RecruitButton(int panelPosition)
        {

            Manager<SoundController>.Instance.PlayRecruitRecruited();

            int charPosition = panelPosition + currentPage * numberOfRecruitsPerPage - numberOfRecruitsPerPage - 1;
            recruitRoster[charPosition].recruited = true;
            Manager<RecruitController>.Instance.AddRecruitToRoster(recruitRoster[charPosition]);
            Manager<PlayerAccountant>.Instance.AddExpense(PlayerAccountant.ExpenseTypes.RecruitSignOn, (int)recruitRoster[charPosition].InitialCost);
            OpenRecruitment();
            Manager<ShadyBookAccounting>.Instance.OpenAccounting();
            // In the tutorial, hiring completes the recruit step: the tutorial advances and the
            // ShadyBook closes.
            if (Manager<PrepLogic>.Instance.isTutorial)
            {
                Manager<Tutorial>.Instance.NextStep();
                Manager<ShadyBook>.Instance.CloseShadyBook();
            }
        }

        /// <summary>
        /// Runs Innitiate on first use, then redraws the current page and sets the RecruitButton of
        /// every slot.
        /// </summary>
        public void OpenRecruitment()
        {
            if (recruitmentPanel == null)
            {
                Innitiate();
            }
            recruitmentPanel.SetActive(true);

            UpdateRecruits();

            UpdatePagenumber();

            // The roster-space check is made once and used for all three slots.
            bool rosterSpots = false;
            if (Manager<RecruitController>.Instance.isFreeRosterSpots())
            {
                rosterSpots = true;
            }
            for (int i = 0; i < numberOfRecruitsPerPage; i++)
            {
                // A slot's button is enabled only when there is roster space, its index lies
                // inside the roster and that recruit is not yet recruited; otherwise it is
                // disabled.
                if (rosterSpots && recruitRoster.Length > i + numberOfRecruitsPerPage * currentPage - numberOfRecruitsPerPage && !recruitRoster[i + numberOfRecruitsPerPage * currentPage - numberOfRecruitsPerPage].recruited)
                {
                    // In the tutorial, any recruit other than recruitRoster[0] is skipped, which
                    // leaves the button as AddRecruitInfoToPanel set it, and that is disabled for
                    // them.
                    if (Manager<PrepLogic>.Instance.isTutorial && recruitRoster[i + numberOfRecruitsPerPage * currentPage - numberOfRecruitsPerPage].ID != recruitRoster[0].ID)//first roster member
                    {
                        continue;
                    }
                    recruitPanels[i].transform.Find("RecruitButton").GetComponent<Button>().interactable = true;
                }
                else
                {
                    recruitPanels[i].transform.Find("RecruitButton").GetComponent<Button>().interactable = false;
                }
            }
        }


        /// <summary>
        /// Hides the recruitment panel, running Innitiate first if needed so that the panel
        /// reference exists.
        /// </summary>
        public void ClearRecruitment()
        {
            if (recruitmentPanel == null)
            {
                Innitiate();
            }

            recruitmentPanel.SetActive(false);

        }

        /// <summary>
        /// Writes one recruit's portrait, stats, costs, four traits and backstory into the named
        /// children of a panel, then sets its RecruitButton. Traits must hold at least four
        /// entries, or the indexing throws.
        /// </summary>
        private void AddRecruitInfoToPanel(Transform recruitPanel, Recruit recruit)
        {
            //Portrait
            recruitPanel.Find("portrait").GetComponent<UI.PortraitElement>().UpdateElement(recruit);
            recruitPanel.Find("Brawl").GetComponent<Text>().text = recruit.Stats.Brawl.ToString();
            recruitPanel.Find("Stealth").GetComponent<Text>().text = recruit.Stats.Stealth.ToString();
            // The label named Brains shows the Tech stat.
            recruitPanel.Find("Brains").GetComponent<Text>().text = recruit.Stats.Tech.ToString();
            recruitPanel.Find("REP").GetComponent<Text>().text = recruit.Stats.REP.ToString();
            // WeeklyCost is truncated to int for display, while InitialCost is shown through its
            // own ToString.
            recruitPanel.Find("WeeklyCost").GetComponent<Text>().text = ((int)recruit.WeeklyCost).ToString();
            recruitPanel.Find("SignOn").GetComponent<Text>().text = recruit.InitialCost.ToString();
            recruitPanel.Find("Trait1").GetComponent<Text>().text = recruit.Traits[0].Trait;
            recruitPanel.Find("Trait2").GetComponent<Text>().text = recruit.Traits[1].Trait;
            recruitPanel.Find("Trait3").GetComponent<Text>().text = recruit.Traits[2].Trait;
            recruitPanel.Find("Trait4").GetComponent<Text>().text = recruit.Traits[3].Trait;
            recruitPanel.Find("Background").GetComponent<Text>().text = recruit.Backstory;


            Button recruitButton = recruitPanel.Find("RecruitButton").GetComponent<Button>();
            // Tutorial mode returns early, so the roster-space check below does not apply there;
            // only an unrecruited recruitRoster[0] gets an enabled button.
            if (Manager<PrepLogic>.Instance.isTutorial)
            {

                recruitButton.interactable = false;

                if (recruit.ID == Manager<ShadyBookRecruitment>.Instance.recruitRoster[0].ID && !recruit.recruited) //Make sure that this is the first roster member
                {
                    recruitButton.interactable = true;
                }
                return;

            }

            //Only activate recruit button if there is space on roster and the recruit is not already recruited
            if (!Manager<RecruitController>.Instance.isFreeRosterSpots())
            {
                recruitButton.interactable = false;
            }
            else if (recruit.recruited)
            {
                recruitButton.interactable = false;
            }
            else
            {
                recruitButton.interactable = true;
            }
        }

        /// <summary>
        /// Shows the current page over the total, for example 3 / 7.
        /// </summary>
        private void UpdatePagenumber()
        {
            pageNumbers.text = currentPage + " / " + maxNumberOfPages;
        }

        /// <summary>
        /// Called once per fixed tick by Tutorial.FixedUpdate, which removes an action from its
        /// ticked list when TimeStep returns true, as it does here after a refresh.
        /// </summary>
        public bool TimeStep()
        {
            currentMinute += 1;
            // With requiredMinutes at 3600, the 3600th call regenerates the roster and resets the
            // counter to 0. The visible panels are not redrawn here and keep the old recruits
            // until a page change or OpenRecruitment.
            if (currentMinute == requiredMinutes)
            {
                CreatePlayerRepLocalRoster();
                currentMinute = 0;
                return true;
            }

            return false;
        }
    }
}
