namespace Heist
{
    /// <summary>
    /// A finished mission's result, filled by Mission.OutcomeCalculation.
    /// </summary>
    public class Outcome
    {
        public Mission mission;
        public RecruitState[] oldRecruitState;
        public int heat;
        public bool isSuccess;
    }
}
