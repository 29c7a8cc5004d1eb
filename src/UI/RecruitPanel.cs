using UnityEngine;
using System.Collections.Generic;

namespace Heist.UI
{
    /// <summary>
    /// Keeps one CharacterUI card per recruit, reusing hidden or dead cards before creating new
    /// ones.
    /// </summary>
    [RequireComponent(typeof(RecruitUICreator))]
    public class RecruitPanel : MonoBehaviour
    {
        private List<CharacterUI> recruitControls;

        [SerializeField] private CharacterUI fullWindow;
        [SerializeField] private RecruitEvent onShowFullWindow;
        [SerializeField] private RecruitColorEvent onRecolorFullWindow;

        [SerializeField] private Transform characterUIParent;

        // UI Creator
        private RecruitUICreator creator;

        private CharacterPalette palette;

        // Use this for initialization
        void Start()
        {
            recruitControls = new List<CharacterUI>();
            creator = GetComponent<RecruitUICreator>();
            // Loaded from a Resources folder; the asset name must match exactly.
            palette = Resources.Load<CharacterPalette>("Character Colors");
        }

        #region Recruit Event Handling

        /// <summary>
        /// Called when a Recruit is added to the RecruitController's list.
        /// The added Recruit spawns a new instance of the CharacterUI,
        /// and the ValueChanged event is bound to the corresponding
        /// CharacterUI.
        /// 
        /// This UI is currently never destroyed.
        /// </summary>
        /// <param name="added"></param>
        public void OnRecruitAdded(Recruit added)
        {
            // A reused card keeps the colours it got when first created.
            CharacterUI newControl = unusedUI();
            if (newControl == null)
            {
                newControl = creator.InstantiateRecruitUI(characterUIParent);
                recruitControls.Add(newControl);
                // Colours come from the card's index in the list, so it must be added before this
                // call.
                setControlColors(newControl);
            }
            else if (newControl.Target != null)
            {
                // A dead recruit's card is taken over; its removal will no longer find the card.
                newControl.Target.OnChanged -= OnRecruitUpdated;
            }
            // Subscribed on every add; OnRecruitRemoved unsubscribes, so each recruit should be
            // added once per removal.
            added.OnChanged += OnRecruitUpdated;
            newControl.gameObject.SetActive(true);
            newControl.SetTarget(added);
        }

        // Turns off unused UI panels
        public void OnRecruitRemoved(Recruit removed)
        {
            CharacterUI control = controlForRecruit(removed);
            if (control != null)
            {
                // Clearing the target frees the card for controlForRecruit lookups.
                control.Target = null;
                removed.OnChanged -= OnRecruitUpdated;
                control.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Updates the UI corresponding to the argument
        /// </summary>
        /// <param name="updated"></param>
        public void OnRecruitUpdated(Recruit updated)
        {
            CharacterUI updatedControl = controlForRecruit(updated);
            if (updatedControl != null)
            {
                updatedControl.UpdateElements();
            }
        }

        #endregion

        #region Character UI Event Handling
        public void RecolorFullWindow(RecruitColorProvider colors)
        {
            if (onRecolorFullWindow != null)
            {
                onRecolorFullWindow.Invoke(colors);
            }
        }
        public void ShowFullWindow(Recruit target)
        {
            if (onShowFullWindow != null)
            {
                onShowFullWindow.Invoke(target);
            }
        }
        #endregion

        #region Private Methods
        // Given a Recruit, find the Recruit's UI control, or return null
        private CharacterUI controlForRecruit(Recruit target)
        {
            foreach (CharacterUI control in recruitControls)
            {
                if (control.Target == target)
                {
                    return control;
                }
            }
            return null;
        }
        private CharacterUI unusedUI()
        {
            for (int index = 0; index < recruitControls.Count; index++)
            {
                // A card shown for a dead recruit counts as free and is taken over by the next
                // added recruit; a hidden card with a null Target passes the first test before
                // Target is read. The card's own flag counts, so a hidden parent frees no card.
                if (!recruitControls[index].gameObject.activeSelf || recruitControls[index].Target.CurrentState == RecruitState.Dead)
                {
                    return recruitControls[index];
                }
            }

            return null;
        }
        private void setControlColors(CharacterUI control)
        {
            RecruitColorProvider colorer = control.gameObject.GetComponent<RecruitColorProvider>();
            CharacterColors colors = palette.GetColors(recruitControls.IndexOf(control)); 
            colorer.Primary = colors.MainColor;
            colorer.Secondary = colors.DarkenedColor;
        }
        #endregion
    }
}
