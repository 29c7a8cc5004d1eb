using UnityEngine.Events;

namespace Heist
{
    /// <summary>
    /// Carries the game time after a step; serializable so it can be wired in the Inspector.
    /// </summary>
    [System.Serializable]
    public class TimeEvent : UnityEvent<System.DateTime>
    {

    }
}
