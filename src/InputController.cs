using Heist;
using Heist.UI;
using UnityEngine;

namespace Heist
{
	/// <summary>
	/// Number keys 1, 2 and 3 pick the Normal, Fast and Fastest time stages; S opens and closes the
	/// ShadyBook, whose own object is inactive while it is closed.
	/// </summary>
	public class InputController : Manager<InputController>
	{
		void Update()
		{
			if(Input.GetKeyDown(KeyCode.Alpha1))
			{
				Manager<PrepLogic>.Instance.SetCurrentTimeStage(PrepLogic.TimeStages.Normal);
			}

			if(Input.GetKeyDown(KeyCode.Alpha2))
			{
				Manager<PrepLogic>.Instance.SetCurrentTimeStage(PrepLogic.TimeStages.Fast);
			}

			if(Input.GetKeyDown(KeyCode.Alpha3))
			{
				Manager<PrepLogic>.Instance.SetCurrentTimeStage(PrepLogic.TimeStages.Fastest);
			}

			if (Input.GetKeyDown(KeyCode.S))
			{
				if (!Manager<PrepLogic>.Instance.isTutorial)
				{
					Manager<ShadyBook>.Instance.OpenShadyBook();
				}
			}
		}
	}
}
