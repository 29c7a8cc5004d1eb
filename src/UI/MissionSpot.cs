/*
 * Runs one mission's map marker through two timed phases. OnEnable resets the spot and registers
 * it with PrepLogic, which calls TimeStep; before launch the timer bar drains and the mission
 * expires at AvailableMinutes, and after ShowMissionTime the bar fills clockwise with mission
 * progress until the mission ends. SetTarget hooks the mission's start and end events to grey the
 * spot out and back.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Heist.UI {
	public class MissionSpot : MonoBehaviour, ITimeAction {
		[SerializeField]
		private Image icon;
		[SerializeField]
		private Image timerBar;
		[SerializeField]
		private Image greyOut;

		private Mission target;

		private bool active = true;

		private int visibleMinutes;
		private bool missionTime;

		private bool missionOver;

		private void OnEnable() {
			Activate();
			missionTime = false;
			visibleMinutes = 0;
			missionOver = false;
			timerBar.fillClockwise = false;
			timerBar.fillAmount = 1f;
			Manager<PrepLogic>.Instance.AddTimeDependentAction(this);
		}

		public void Clicked() {
			if (active) {
				Manager<UIManager>.Instance.ShowMissionDetails(target, this);
			}
		}

		public void SetTarget(Mission target) {
			this.target = target;
			icon.sprite = Manager<MissionAssets>.Instance.GetImageForMissionType(target.Type);
			target.OnMissionStart += greyOutSpot;
			target.OnMissionOver += recolorSpot;
			target.OnMissionOver += deregister;
		}

		public void SetColor(Color color) {
			timerBar.color = color;
		}

		public void Activate () {
			active = true;
		}

		public void Deactivate() {
			active = false;
			Manager<UIManager>.Instance.ResetAllDisks();
		}

		public void ShowMissionTime() {
			timerBar.fillClockwise = true;
			missionTime = true;
		}

		/// <summary>
		/// Returns true once the spot is done, on expiry or after the mission is over.
		/// </summary>
		public bool TimeStep () {
			if (missionTime) {
				if (missionOver) {
					return true;
				}

				// Example: 30 of 60 minutes gives a half-full bar.
				timerBar.fillAmount = (float)target.CurrentMinutes/(float)target.RequiredMinutes;

				return false;
			} else {
				visibleMinutes += 1;
				if (visibleMinutes == target.AvailableMinutes) {
					visibleMinutes = 0;
					Manager<MissionController>.Instance.MissionExpired(target);
					deregister(target);
					gameObject.SetActive(false);
					return true;
				}
				// With AvailableMinutes 10, after 4 steps the bar is 1 - 4/10 = 0.6 full.
				timerBar.fillAmount = 1f - (float)visibleMinutes/(float)target.AvailableMinutes;
				return false;
			}
		}

		private void greyOutSpot (Mission target) {
			greyOut.gameObject.SetActive(true);
		}

		private void recolorSpot (Mission target) {
			greyOut.gameObject.SetActive(false);
			missionOver = true;
		}

		/// <summary>
		/// Removes all three handlers added in SetTarget; runs on mission over and on expiry.
		/// </summary>
		private void deregister (Mission target) {
			target.OnMissionStart -= greyOutSpot;
			target.OnMissionOver -= recolorSpot;
			target.OnMissionOver -= deregister;
		}
	}
}
