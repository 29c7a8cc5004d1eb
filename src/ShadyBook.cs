/*
 * Controls the in-game book and its three pages: recruitment, crew management and accounting.
 * Start initialises every page and then hides the book. Opening pauses the PrepLogic clock and
 * shows recruitment together with accounting, and closing resumes the clock. Each Open method for
 * a page clears the other two pages first, so only the requested page stays shown.
 */
using UnityEngine;

namespace Heist
{
    public class ShadyBook : Manager<ShadyBook>
    {
        private ShadyBookRecruitment recruitment;
        private ShadyBookCrewManagement crewManagement;

        public enum ShadyBookPages
        {
            Recruitment,
            CrewManagement,
            Accounting
        }
        private ShadyBookPages lastOpenedPage;



        /// <summary>
        /// The pages are initialised before CloseShadyBook, so their panel references exist before
        /// any Open or Clear call; the book then starts hidden, with the clock running.
        /// </summary>
        private void Start()
        {
            crewManagement = GetComponent<ShadyBookCrewManagement>();
            recruitment = GetComponent<ShadyBookRecruitment>();
            crewManagement.Innitiate();
            recruitment.Innitiate();
            Manager<ShadyBookAccounting>.Instance.Initiate();
            CloseShadyBook();
        }

        /// <summary>
        /// Works as a toggle, since a call while the book is shown closes it; the tutorial hook and
        /// keyboard sound run either way. OpenRecruitment hides accounting, so the later
        /// OpenAccounting shows it again beside recruitment.
        /// </summary>
        public void OpenShadyBook()
        {
            if (Manager<PrepLogic>.Instance.isTutorial)
            {
                Manager<Tutorial>.Instance.OpeningShadybook();
            }
            Manager<SoundController>.Instance.PlayKeyboard();

            if (gameObject.activeSelf == true)
            {
                CloseShadyBook();
                return;
            }
            gameObject.SetActive(true);
            Manager<PrepLogic>.Instance.isPaused = true;
            OpenRecruitment();
            Manager<ShadyBookAccounting>.Instance.OpenAccounting();
        }

        /// <summary>
        /// Clears the pause every time; the tutorial overlay is hidden only when not in the
        /// tutorial.
        /// </summary>
        public void CloseShadyBook()
        {
            Manager<PrepLogic>.Instance.isPaused = false;
            gameObject.SetActive(false);
            if(!Manager<PrepLogic>.Instance.isTutorial)
            {
                Manager<Tutorial>.Instance.HideTutorial();
            }
        }

        public void OpenCrewmanagement()
        {
            recruitment.ClearRecruitment();
            Manager<ShadyBookAccounting>.Instance.CloseAccounting();
            crewManagement.OpenCrewManagement();
            lastOpenedPage = ShadyBookPages.CrewManagement;
        }

        public void OpenRecruitment()
        {
            crewManagement.ClearCrewManagement();
            Manager<ShadyBookAccounting>.Instance.CloseAccounting();
            recruitment.OpenRecruitment();
            lastOpenedPage = ShadyBookPages.Recruitment;
        }

        public void OpenAccounting()
        {
            recruitment.ClearRecruitment();
            crewManagement.ClearCrewManagement();
            Manager<ShadyBookAccounting>.Instance.OpenAccounting();
            lastOpenedPage = ShadyBookPages.Accounting;
        }

        public void CrewButton()
        {
            OpenCrewmanagement();
        }

        public void PeopleButton()
        {
            OpenRecruitment();
        }

        public void AccountingButton()
        {
            OpenAccounting();
        }

        /// <summary>
        /// Toggles visibility only, without pausing, changing pages or notifying the tutorial,
        /// unlike OpenShadyBook and CloseShadyBook.
        /// </summary>
        public void ShadyBookButton()
        {
            if (gameObject.activeSelf == true)
                gameObject.SetActive(false);
            else
                gameObject.SetActive(true);
        }
    }
}
