/*
 * Builds recruit cards from a prefab under a given parent and wires each card's double click to
 * the panel's full window.
 */
using UnityEngine;

namespace Heist.UI
{
    public class RecruitUICreator : MonoBehaviour
    {
        [SerializeField] private GameObject characerUIPrefab;
        [SerializeField] private RecruitPanel recruitPanel;

        public CharacterUI InstantiateRecruitUI(Transform parent)
        {
            GameObject newControl = Instantiate(characerUIPrefab, parent);

            DoubleClickDetector doubleClick = newControl.GetComponent<DoubleClickDetector>();
            CharacterUI control = newControl.GetComponent<CharacterUI>();

            // The handler reads control.Target when the click happens, so a card reused for
            // another recruit opens that recruit. It recolours the window with the card's colours
            // before showing it.
            doubleClick.OnDoubleClick.AddListener(() =>
            {
                recruitPanel.RecolorFullWindow(newControl.GetComponent<RecruitColorProvider>());
                recruitPanel.ShowFullWindow(control.Target);
            });

            return control;
        }
    }
}
