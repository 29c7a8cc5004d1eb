/// <summary>
/// Global switches read across the game; defaults are for normal play.
/// </summary>
public static class OptionFlags
{
    public static bool isTimeStoppedByCompleteAction = true;//true is default, false is for testing.
    public static bool isTimeStoppedByBadOutcomeInHeist = true;//when a recruit gets heat/gets caught, the time stops

    public static bool provideTutorial = true; //the tutorial will display relevant managerments for the player, can be turned off via settings in the menu
}
