using UnityEngine;

namespace Heist.UI
{
    /// <summary>
    /// Base for card parts that redraw from a recruit.
    /// </summary>
    public abstract class RecruitUIElement : MonoBehaviour
    {
        // Updates the content of all game elements in this
        // class using the given Recruit
        public abstract void UpdateElement(Recruit target);
    }
}
