/*
 * Scrolls a weekday strip leftwards in step with game time. Start clones the Weekdays strip,
 * places the copy one width to its right, sets the per-step speed so one width passes per week,
 * and registers as a time-dependent action whose TimeStep moves both strips.
 */
using UnityEngine;
using UnityEngine.Events;

using Heist;

public class WeekUI : MonoBehaviour, ITimeAction {
    RectTransform firstWeektext;
    RectTransform secondWeektext;

    [SerializeField]
    float scroolSpeed = 0.5f;

    int timeUntilFinished = 360;
    float lenghtToMove;

    float lenghtMoved;

    bool firstIsMain = true;

    void Start() {
        timeUntilFinished = PrepLogic.Instance.weekLenght;

        firstWeektext = transform.Find("Weekdays").GetComponent<RectTransform>();

        GameObject go = Instantiate(firstWeektext.gameObject);
        secondWeektext = go.GetComponent<RectTransform>();

        secondWeektext.SetParent(firstWeektext.parent);
        secondWeektext.position = firstWeektext.position + Vector3.right * firstWeektext.sizeDelta.x;
        
        lenghtToMove = firstWeektext.sizeDelta.x;

        // Example: a 720-wide strip with a 360-step week gives 2 units per step, so the strip
        // travels one full width each week.
        scroolSpeed = lenghtToMove / timeUntilFinished;

       PrepLogic.Instance.AddSystemTimeDependentAction(this);
    }

    public bool TimeStep() {
        MoveWeekDay();
        return false;
    }

    /// <summary>
    /// Moves the weeks day list so that the player sees the weekday moving on.
    /// </summary>
    void MoveWeekDay() {
        firstWeektext.position -= Vector3.right * scroolSpeed;
        secondWeektext.position -= Vector3.right * scroolSpeed;

        lenghtMoved += scroolSpeed;

        if (lenghtToMove < lenghtMoved) {
            // The overshoot is kept, so the strips stay one width apart.
            lenghtMoved -= lenghtToMove;


            // The strip that has just scrolled off to the left jumps two widths right, which lands
            // it behind the other strip so the two leapfrog.
            if (firstIsMain) {
                firstWeektext.position += Vector3.right * firstWeektext.sizeDelta.x * 2;
            } else {
                secondWeektext.position += Vector3.right * secondWeektext.sizeDelta.x * 2;
            }

            firstIsMain = !firstIsMain;
        }
    }
}
