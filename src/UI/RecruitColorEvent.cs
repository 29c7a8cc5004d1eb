/*
 * A UnityEvent carrying a RecruitColorProvider, serializable so its handlers can be wired in the
 * Inspector.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Heist.UI
{
    [System.Serializable]
    public class RecruitColorEvent : UnityEvent<RecruitColorProvider>
    {

    }
}
