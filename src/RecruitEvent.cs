using UnityEngine.Events;

namespace Heist
{
    /// <summary>
    /// Carries the recruit joining, leaving or changing; serializable so it can be wired in the Inspector.
    /// </summary>
    [System.Serializable]
    public class RecruitEvent : UnityEvent<Recruit>
    {

    }
}
