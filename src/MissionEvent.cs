using UnityEngine.Events;

namespace Heist
{
    /// <summary>
    /// Carries the mission appearing, completing or expiring; serializable so it can be wired in the Inspector.
    /// </summary>
    [System.Serializable]
    public class MissionEvent : UnityEvent<Mission>
    {

    }
}
