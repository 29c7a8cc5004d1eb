/*
 * Stores a recruit's Brawl, Stealth, Tech and REP values in a dictionary keyed by Stats. Each
 * property setter writes its value and then runs onChanged if one is attached. The constructor
 * sets the starting values without running it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RecruitStats {

    public Action onChanged;
    private Dictionary<Stats, float> stats;
     /// <summary>
     /// Reads the first four array entries as Brawl, Stealth, Tech and REP. Extra entries are
     /// ignored, and a shorter array throws IndexOutOfRangeException.
     /// </summary>
     public RecruitStats(float[] newStats) {
        stats = new Dictionary<Stats, float>();

        stats.Add(Stats.Brawl, newStats[0]);
        stats.Add(Stats.Stealth, newStats[1]);
        stats.Add(Stats.Tech, newStats[2]);
        stats.Add(Stats.REP, newStats[3]);
    }

    #region Variables

    public float Brawl {
            get {
                return stats[Stats.Brawl];
            }
            set {
                stats[Stats.Brawl] = value;
                if (onChanged != null) {
                    onChanged();
                }
            }
        }
        public float Stealth {
            get {
                return stats[Stats.Stealth];
            }
            set {
                stats[Stats.Stealth] = value;
                if (onChanged != null) {
                    onChanged();
                }
            }
        }
        public float  Tech {
            get {
                return stats[Stats.Tech];
            }
            set {
                stats[Stats.Tech] = value;
                if (onChanged != null) {
                    onChanged();
                }
            }
        }
        public float REP {
            get {
                return stats[Stats.REP];
            }
            set {
                stats[Stats.REP] = value;
                if (onChanged != null) {
                    onChanged();
                }
            }
        }
    /// <summary>
    /// REP is counted together with the three skill stats.
    /// </summary>
    public float Total {
        get {
            return Brawl + Stealth + Tech + REP;
        }
    }
    #endregion

    #region Static Variables

    public static int  Max {
        get {
            return 10;
        }
    }

    #endregion

     /// <summary>
     /// Only the four keys added in the constructor exist; any other Stats value throws
     /// KeyNotFoundException.
     /// </summary>
     public float GetStat(Stats stat) {
        return stats[stat];
    }

    public override string ToString() {
        return "Brawl: " + Brawl + "\nStealth: " + Stealth + "\nTech: " + Tech + "\nRep: " + REP;
    }
}
