/*
 * Shows the details panel for one mission beside the map spot that opened it, and launches that
 * mission. DisplayMission stores the mission and spot, places the panel, and subscribes
 * updateElements to the mission's OnChanged so the labels and bars redraw on every change. While
 * the panel is open, Update allows launching only when recruits are assigned, and Space or Return
 * act as a click. Clicked starts the mission, wires the result modal and outcome report to its
 * events and hides the panel, whose OnDisable then detaches updateElements.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Heist.UI {
	public class MissionDetails : MonoBehaviour {
		[SerializeField]
		private UnityEvent onClose;

		[SerializeField]
		private Text missionName;
		[SerializeField]
		private Text missionFlavour;

		[SerializeField]
		private Image brawnBar;

		[SerializeField]
		private Image stealthBar;

		[SerializeField]
		private Image techBar;

		[SerializeField]
		private Image brawnTotalBar;

		[SerializeField]
		private Image stealthTotalBar;

		[SerializeField]
		private Image techTotalBar;

		[SerializeField]
		private Image requiredItemIcon;

		[SerializeField]
		private Text requiredItemText;

		[SerializeField]
		private Text durationText;

		[SerializeField]
		private Text successChanceText;

		[SerializeField]
		private Text moneyRewardText;

		[SerializeField]
		private Text itemRewardText;

		[SerializeField]
		private GameObject requiredItemGroup;

		[SerializeField]
		private Button goButton;

		/// <summary>
		/// Null until DisplayMission first runs; while null the go button stays disabled and the
		/// recruit methods do nothing.
		/// </summary>
		private Mission currentTarget;
		private MissionSpot source;
		private RectTransform rectTransform;

		private void Start() {
			rectTransform = GetComponent<RectTransform>();
		}

		/// <summary>
		/// The button state is recomputed every frame before the key check, so keyboard launches
		/// follow the same recruits rule as the button.
		/// </summary>
		private void Update() {
			if (currentTarget != null) {
				if (currentTarget.HasRecruits) {
					goButton.interactable = true;
				} else {
					goButton.interactable = false;
				}
			} else {
				goButton.interactable = false;
			}

			if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return)) {
				if (goButton.interactable) {
					Clicked();
				}
			}
		}

		private void OnEnable() {
			if (rectTransform == null) {
				rectTransform = GetComponent<RectTransform>();
			}
		}

		private void OnDisable() {
			Manager<UIManager>.Instance.ResetAllDisks();
			// Undoes the OnChanged subscription from DisplayMission, so a hidden panel stops
			// redrawing for an old mission.
			currentTarget.OnChanged -= updateElements;
		}

		public void DisplayMission(Mission mission, MissionSpot source) {
			this.source = source;
			reposition(source.GetComponent<RectTransform>());
			currentTarget = mission;
			currentTarget.OnChanged += updateElements;
			// Runs once right away so the panel shows the new mission before any change event
			// fires.
			updateElements();
			Manager<SoundController>.Instance.PlayOpenMission();
			if (Manager<PrepLogic>.Instance.isTutorial)
				Manager<Tutorial>.Instance.OpeningMission ();
		}

		public void Clicked() {
			currentTarget.Start();
			// Locals keep this launch's spot and mission for the closures below, even after a
			// later DisplayMission replaces source and currentTarget.
			var theSpot = source;
			var theTarget = currentTarget;
			currentTarget.OnMissionOver += (mission) => {
				// OutcomeCalculation becomes the modal's dismiss callback, so Modal.Dismiss runs
				// it when the player closes the message.
				Manager<UIManager>.Instance.DisplayModal(
					string.Format("Mission: {0} complete!", mission.Name),
					theSpot.transform,
					theTarget.OutcomeCalculation
				);
			};
			currentTarget.OnOutcomeCalculated += Manager<OutcomeReport>.Instance.DisplayOutcome;
			currentTarget.OnOutcomeCalculated += (outcome) => {
				Manager<SoundController>.Instance.PlayMissionSuspense();
				if (Manager<PrepLogic>.Instance.isTutorial)
					Manager<Tutorial>.Instance.NextStep();
				theSpot.gameObject.SetActive(false);
			};
			goButton.interactable = false;
			source.Deactivate();
			source.ShowMissionTime();
			Manager<SoundController>.Instance.PlayMissionGo();
			// Disabling triggers OnDisable, which resets the disks and detaches updateElements.
			gameObject.SetActive(false);
		}

		public void Closed() {
			if (currentTarget != null) {
				// Recruits are released before onClose fires, so its listeners see the mission
				// empty.
				currentTarget.RemoveAllRecruits();
			}
			if (onClose != null) {
				onClose.Invoke();
			}
		}

		public void AddRecruit(Recruit toAdd) {
			if (currentTarget != null) {
				Manager<SoundController>.Instance.PlayRecruitAttached();
				currentTarget.AddRecruitToMission(toAdd);
			}
		}

		public void RemoveRecruit(Recruit toRemove) {
			if (currentTarget != null) {
				currentTarget.RemoveRecruitFromMission(toRemove);
			}
		}

		public void MissionExpired(Mission expired) {
			// Other missions expiring leave the panel open.
			if (currentTarget == expired) {
				gameObject.SetActive(false);
			}
		}

		private void updateElements() {
			missionName.text = currentTarget.Name;
			missionFlavour.text = currentTarget.FlavourText;

			setStats();

			setRequiredItem();

			setInfo();

			setRewards();
		}

		/// <summary>
		/// Bars map 0 to MAX_REQUIRED_STAT (40) onto fill 0 to 1. For example, 20 Stealth fills
		/// half. Image.fillAmount clamps, so values over 40 show as full.
		/// </summary>
		private void setStats() {
			brawnBar.fillAmount = currentTarget.StatRequirements.Brawl/Mission.MAX_REQUIRED_STAT;
			stealthBar.fillAmount = currentTarget.StatRequirements.Stealth/Mission.MAX_REQUIRED_STAT;
			techBar.fillAmount = currentTarget.StatRequirements.Tech/Mission.MAX_REQUIRED_STAT;

			var recruitStats = currentTarget.GetStatTotals();
			brawnTotalBar.fillAmount = recruitStats.Brawl/Mission.MAX_REQUIRED_STAT;
			stealthTotalBar.fillAmount = recruitStats.Stealth/Mission.MAX_REQUIRED_STAT;
			techTotalBar.fillAmount = recruitStats.Tech/Mission.MAX_REQUIRED_STAT;
		}

		private void setRequiredItem() {
			if (currentTarget.RequiredItem != null) {
				requiredItemGroup.SetActive(true);
				requiredItemText.text = currentTarget.RequiredItem.name;
				requiredItemIcon.sprite = Manager<EquipmentLoader>.Instance.GetImageFromID(currentTarget.RequiredItem.image);
			} else {
				requiredItemGroup.SetActive(false);
			}
		}

		private void setInfo () {
			durationText.text = (currentTarget.RequiredMinutes/60).ToString() + " seconds";
			successChanceText.text = currentTarget.SuccessChance.ToString();
		}

		private void setRewards() {
			moneyRewardText.text = currentTarget.RewardMoney.ToString();
			// With no item reward the label is cleared instead of keeping a previous name.
			itemRewardText.text = (currentTarget.RewardItem != null) ? currentTarget.RewardItem.name : string.Empty;
		}

		private void reposition(RectTransform target) {
			// Puts the panel beside the spot on the side facing the screen centre, offset by half
			// of each rect so their edges meet. Example: spot at x 700 on a 1000-wide screen, spot
			// width 100, panel width 300; 700 is past 500, so x becomes 700 - (50 + 150) = 500.
			// Heights follow the same rule for y.
			Vector2 myPosition = target.anchoredPosition;
			if (myPosition.x > Screen.width/2f) {
				myPosition.x -= target.rect.width/2f + rectTransform.rect.width/2f;
			} else {
				myPosition.x += target.rect.width/2f + rectTransform.rect.width/2f;
			}

			if (myPosition.y > Screen.height/2f) {
				myPosition.y -= target.rect.height/2f + rectTransform.rect.height/2f;
			} else {
				myPosition.y += target.rect.height/2f + rectTransform.rect.height/2f;
			}

			rectTransform.anchoredPosition = myPosition;
		}
	}
}
