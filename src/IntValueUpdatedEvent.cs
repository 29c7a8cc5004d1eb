using UnityEngine.Events;

namespace Heist
{
    /// <summary>
    /// Carries the new value of a counter such as money; serializable so it can be wired in the Inspector.
    /// </summary>
    [System.Serializable]
    public class IntValueUpdatedEvent : UnityEvent<int>
    {

    }
}
