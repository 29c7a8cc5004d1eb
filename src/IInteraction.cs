using UnityEngine;

public interface IInteraction {
    void PrimaryInteraction();
    void SecondaryInteraction();
}

/// <summary>
/// Implementers register with PrepLogic so that TimeStep is called on each time step.
/// </summary>
public interface ITimeAction {
    /// <summary>
    /// This function triggers the code it contains when the time has
    /// passed either a minute or an hour and so forth.
    /// </summary>
    bool TimeStep();

}
