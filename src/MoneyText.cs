using UnityEngine;
using UnityEngine.UI;

namespace Heist
{
    /// <summary>
    /// Shows the player's current money in the Text on the same object.
    /// </summary>
    public class MoneyText : MonoBehaviour
    {
        public void UpdateMoney()
        {
            GetComponent<Text>().text = "$" + Manager<PlayerResources>.Instance.GetMoney();
        }
    }
}
