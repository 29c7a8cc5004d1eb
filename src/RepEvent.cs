using UnityEngine.Events;

namespace Heist
{
    /// <summary>
    /// Carries the player's new reputation level; serializable so it can be wired in the Inspector.
    /// </summary>
    [System.Serializable]
    public class RepEvent : UnityEvent<int>
    {

    }
}
