/*
 * Declares the enums for recruit sex and state, mission types and difficulty, axes and stats;
 * Stats sits outside the Heist namespace.
 */
namespace Heist {
    public enum RecruitSex { Male, Female }
    public enum RecruitState { Normal, Busy, Incapacitated, Dead }
    public enum MissionTypes { None, Pickpocket, HotDogStand, IceCream, GasStation, Robbing, SuperMarket, Museum, JewelStore, Bank, Casino }
    public enum MissionDifficulty { Trivial, Normal, Hard, SuperHard }
    public enum Axes { X, Y, Z }
}

public enum Stats { Brawl,Stealth,Tech,REP}
