/*
 * Runs the scripted boss dialogue of the tutorial as a numbered step counter: NextStep increments
 * currentStep, and a switch picks the text, arrow and button state for that step. Steps advance
 * from the next button or from once-only hooks such as OpeningShadybook, each guarded by its own
 * flag, and steps that hide the button wait for one of these outside calls. Step 36 clears
 * PrepLogic.isTutorial, and any step past it raises onGameOver. The class also ticks ITimeAction
 * objects each fixed update and shows arbitrary boss messages through ShowBossWithText.
 */
using Heist.UI;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UI = Heist.UI;

namespace Heist
{
	public class Tutorial : Manager<Tutorial>
	{
		/// <summary>
		/// A serializable UnityEvent subclass lets the int-carrying game-over event be wired in the
		/// Inspector; GameOver passes 0.
		/// </summary>
		[System.Serializable]
		public class EndGameEvent : UnityEvent<int>
		{
			/* blank class */
		}


		[SerializeField]
		EndGameEvent onGameOver;

		[SerializeField]
		MissionEvent onNewMission;

		[SerializeField]
		GameObject popUp;
		[SerializeField]
		Text textField;
		[SerializeField]
		Button button;
		[SerializeField]
		GameObject background;
		/// <summary>
		/// Arrow objects by index; NextStep uses indices 0 to 3.
		/// </summary>
		[SerializeField]
		GameObject[] arrows;

		/// <summary>
		/// Each flag lets its hook advance the tutorial only once; repeated calls do nothing.
		/// </summary>
		bool hasOpenedShadybook;
		bool hasOpenenedFirstMission;
		bool hasAddedRecruitToMission;
		bool hasCompletedFirstMission;

		/// <summary>
		/// Zero means the opening line is showing, and 36 is the end step.
		/// </summary>
		int currentStep = 0;

		/// <summary>
		/// Actions being ticked, and actions queued by AddTimeDependentAction. The queue is merged
		/// at the end of FixedUpdate, so the ticked list is never changed while it is being
		/// enumerated.
		/// </summary>
		List<ITimeAction> currentTimeActions = new List<ITimeAction>();
		List<ITimeAction> waitcurrentTimeActions = new List<ITimeAction>();

		public bool waitForWeeklyExpenses = true;

		/// <summary>
		/// 35 lines with indices 0 to 34; NextStep maps steps onto them.
		/// </summary>
		string[] tutorialText = new string[] { "Hey, where's my money?!", 

			"...HAHAHA, I'm just messin' with ya. The look on your face! I know you have diddly squat.",
			"But seriously, I need my money back. So, here's the deal.",
			"I've set you up with everything you need to start your own little gang. Take a look.",
			"So, you'll need some recruits, right? Of course you will. You won't get far on your own. Just look at you.",
			"Anyway, you didn't hear it from me, but there’s this new website called ShadyBook where all the best crooks can be found.",
			"You can also check out all your money stuff there too, see those reams of sweet green flowing in. That's on the tab called 'Income'.",
			"Click on the ShadyBook icon at the bottom right.",

			"Hey, you found it.",
			"While on the 'People' tab, have a look for the person for the job, click 'Recruit', and they'll be right over.",
			"But before you hit the button, you'll wanna check out their stats. They can have Brains, Brawn, and Stealth, which are used for different missions.",
			"You'll probably want a mix of stats so you can take on any mission that comes your way.",
			"For now though, I’ve set you up with someone who you can learn the ropes with. Go ahead, sign 'em up.",

			"Do I need to explain everything to you? This is a mission, it'll get you some of that sweet cash if you play it right. Go on, click on it.",
			"Here, you'll see its stat requirements. Drag your crooks over to the slots below to begin filling them out. You can see what your odds are too.",

			"You can send underqualified recruits out on a mission too.",
			"It's risky, but they might just pull it off, allowing you to do more missions at the same time.",
			"But you do only have 6 recruit slots, and things will only get harder.",
			"After a while, your newbies might not cut it anymore, so not pulling it off might not be the worst thing…",
			"Missions get harder over time, so you'll need to manage the cost of having better crooks with the difficulty of missions.",

			"But don't just sit around staring at it! Missions will disappear after a while. You've gotta seize the moment! Drag your guy into the slot and press go!",
			"Well I'll be damned, you did it! Click on the completed mission to rake in the dough.",
			"Here's where you can see your loot from a successful mission. Hell yeah! Go get it!",

			"Alright, just a couple more things you should know before I set you loose.",

			"First, there's this thing called ‘heat’. What, you thought you could just get away scot-free?",
			"Whenever you complete a mission, the police are gonna sit up and take notice.",
			"When you fail a mission, the recruits on that mission gain a lot of heat. When you succeed, it's a bit better, but the police are still on your trail.",
			"Heat means the police are on your back harder and faster.",
			"Basically, if you fail a mission, the higher your heat, the more chance of getting shot and dying.",
			"You can see your heat behind your recruits' portraits as a red bit that fills up.",

			"Second, and, more importantly: giving me my money.",
			"See that bar at the top of your screen? That shows your money.",
			"The number on the left is your current money. The figure on the right is my money. That is, it's what you owe me.",
			"I'll be back at the end of each week to collect it. If you don't have it, then there'll be consequences. There are no second chances with me.",

			"Get your team together and let's see what you’re made of."

		};

		void Start()
		{
			// Adds 23 money in both tutorial and normal games, because it runs before the mode
			// check.
			Manager<PlayerResources>.Instance.ChangeMoney(23);
			AddTextToField(0);

			if (!Manager<PrepLogic>.Instance.isTutorial)
			{
				// The script stands at its end, so a later Next ends the game as after the tutorial.
				currentStep = 36;
				waitForWeeklyExpenses = false;
				gameObject.SetActive(false);
				return;
			}


		}

		/// <summary>
		/// Generates a mission with true as its argument and gives it 10000 available minutes, then
		/// hands it out through onNewMission when that event is set.
		/// </summary>
		void AddTutorialMission()
		{
			Mission tutorialMission = Manager<MissionGenerator>.Instance.GenerateMission(true);
			tutorialMission.AvailableMinutes = 10000;

			if(onNewMission != null)
			{
				this.onNewMission.Invoke(tutorialMission);
			}
			
		}

		public void NextStep()
		{
			currentStep++;

			switch (currentStep)
			{
				case 1:
					{
						AddTextToField(1);
						ShowButton();
						break;
					}
				case 2: { AddTextToField(2); break; }
				case 3: { AddTextToField(3); break; }
				case 4: { AddTextToField(4); break; }
				case 5: { AddTextToField(5); break; }

				case 6: { AddTextToField(6); break; }
				// Steps that call HideButton, such as 7, 12, 20 and 22, leave the player no next
				// button. The tutorial then moves on only when another caller, such as a hook
				// below or ShadyBookRecruitment.RecruitButton, calls NextStep.
				case 7: { AddTextToField(7); HideButton(); ShowArrow(0); break; }
				case 8: { AddTextToField(8); ShowButton(); HideArrows(); break; }
				case 9: { AddTextToField(9); break; }

				case 10: { AddTextToField(10); break; }
				case 11: { AddTextToField(11); break; }

				case 12: { AddTextToField(12); HideButton(); ShowArrow(1); break; }
				// Step 13 spawns the tutorial mission while the button is still hidden from step
				// 12.
				case 13: { AddTextToField(13);AddTutorialMission(); HideArrows(); ShowArrow(2); break; }

				case 14: { AddTextToField(14);  HideArrows(); ShowButton(); break; }
				case 15: { AddTextToField(15); break; }
				case 16: { AddTextToField(16); break; }

				case 17: { AddTextToField(17); break; }

				case 18: { AddTextToField(18); break; }
				case 19: { AddTextToField(19); break; }

				case 20: { AddTextToField(20); HideButton();  ShowArrow(3); break; }

				case 21: { HideArrows();  break; }
				case 22: { AddTextToField(21); HideButton(); break; }
				case 23: { AddTextToField(22); break; }
				case 24: { AddTextToField(23); ShowButton(); break; }
				case 25: { AddTextToField(24); break; }
				case 26: { AddTextToField(25); break; }
				case 27: { AddTextToField(26); break; }
				case 28: { AddTextToField(27); break; }
				case 29: { AddTextToField(28); break; }
				case 30: { AddTextToField(29); break; }
				case 31: { AddTextToField(30); break; }
				case 32: { AddTextToField(31); break; }
				case 33: { AddTextToField(32); break; }
				case 34: { AddTextToField(33); break; }
				case 35: { AddTextToField(34); break; }
				// Step 36 finishes the tutorial; every step past it ends the game instead.
				case 36: { HideButton(); HideTutorial(); TutorialDone(); break; }
				default:
					{
						HideButton();
						HideTutorial();
						GameOver();
						break;
					}
			}
		}
		
		private void AddTextToField(int stringNumber)
		{
			textField.text = tutorialText[stringNumber];
		}

		private void ShowButton()
		{
			button.interactable = true;
			background.SetActive(true);
			button.gameObject.SetActive(true);
		}
		/// <summary>
		/// Disables the button and hides the background but leaves the button object active;
		/// HideTutorial also deactivates the button object.
		/// </summary>
		private void HideButton()
		{
			button.interactable = false;
			background.SetActive(false);
		}
		public void HideTutorial()
		{
			popUp.SetActive(false);
			button.gameObject.SetActive(false);
			HideButton();
		}
		private void ShowTutorial()
		{
			popUp.SetActive(true);
		}
		/// <summary>
		/// The body runs only while isTutorial is still set, so tutorialEndTime is stored once, in
		/// seconds of Time.time.
		/// </summary>
		private void TutorialDone()
		{
			if (Manager<PrepLogic>.Instance.isTutorial) {
				Debug.Log("Tutorial done");
				Manager<PrepLogic>.Instance.isTutorial = false;
				tutorialEndTime = Time.time;
			}
		}

		public float tutorialEndTime { get; private set; }
		
		/// <summary>
		/// An action queued here is moved into the ticked list at the end of the next FixedUpdate
		/// and is first ticked on the one after that.
		/// </summary>
		public void AddTimeDependentAction(ITimeAction action)
		{
			waitcurrentTimeActions.Add(action);
		}

		void FixedUpdate()
		{
			if (currentTimeActions.Count != 0)
			{
				// Finished actions are collected first and removed after the loop, because
				// removing from a List inside its own foreach throws.
				List<ITimeAction> removeTimeActions = new List<ITimeAction>();
				foreach (ITimeAction timeAction in currentTimeActions)
				{


					if (timeAction.TimeStep())
					{
						removeTimeActions.Add(timeAction);
					}
				}
				if (removeTimeActions.Count != 0)
				{
					foreach (ITimeAction timeAction in removeTimeActions)
					{
						currentTimeActions.Remove(timeAction);
					}
					removeTimeActions.Clear();
				}


			}
			if (waitcurrentTimeActions.Count != 0)
			{
				foreach (ITimeAction timeAction in waitcurrentTimeActions)
				{
					currentTimeActions.Add(timeAction);
				}
				waitcurrentTimeActions.Clear();
			}
		}
		public void OpeningShadybook()
		{
			if (!hasOpenedShadybook)
			{
				hasOpenedShadybook = true;
				NextStep();
			}
		}
		public void OpeningMission()
		{
			if (!hasOpenenedFirstMission)
			{
				NextStep();
				hasOpenenedFirstMission = true;
			}
		}
		public void AddRecruitToMission()
		{
			if (!hasAddedRecruitToMission)
			{
				hasAddedRecruitToMission = true;
				NextStep();
			}
		}
		/// <summary>
		/// Counts only once a recruit has been added to a mission, so a mission completed before
		/// that does not advance the tutorial.
		/// </summary>
		public void CompletedMission()
		{
			if (hasAddedRecruitToMission && !hasCompletedFirstMission) {
				hasCompletedFirstMission = true;
				NextStep();
			}
		}

		public void NextButton()
		{

			Manager<SoundController>.Instance.PlayTutorialButton();

			NextStep();
		}

		
		private void HideArrows()
		{
			foreach(GameObject arrow in arrows)
			{
				arrow.SetActive(false);
			}
		}
		private void ShowArrow(int number)
		{
			arrows[number].SetActive(true);
		}

		/// <summary>
		/// Reuses the tutorial popup for any boss message; when the button is shown, game time is
		/// also paused through PrepLogic.isPaused.
		/// </summary>
		public void ShowBossWithText(string text, bool withButtonAndBackground)
		{
			this.textField.text = text;
			this.popUp.SetActive(true);
				
			if (withButtonAndBackground)
			{
				ShowButton();
				Manager<PrepLogic>.Instance.isPaused = true;
				
			}
		}

		/// <summary>
		/// Pauses the game before invoking onGameOver with 0; if the event is null, only the pause
		/// happens.
		/// </summary>
		public void GameOver()
		{
			Manager<PrepLogic>.Instance.isPaused = true;
			if(onGameOver != null)
			{
				this.onGameOver.Invoke(0);
			}
			
		}


	}
}
