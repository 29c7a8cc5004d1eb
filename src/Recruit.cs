/*
 * Represents one crew member: identity, stats, items, heat, costs, traits, face indices and a
 * life-cycle state. Changes to heat, state, stats or items all funnel into onElementChanged, which
 * raises OnChanged so listeners such as RecruitController can react.
 */
using UnityEngine;

namespace Heist
{
    public class Recruit
    {
        float heat;
        public int ID { get; set; }

        public RecruitName Name { get; private set; }
        public RecruitStats Stats { get; private set; }
        public RecruitItems Items { get; private set; }
        public float Heat
        {
            get { return heat; }
            set
            {
                // Clamped to 0..99: heat 98 plus ChangeHeat(5) stores 99, and heat 1 minus 3
                // stores 0. The event fires even when the stored value does not change.
                heat = Mathf.Clamp(value, 0, 99);
                onElementChanged();
            }

        }
        public float InitialCost { get; private set; }
        public float WeeklyCost { get; private set; }
        public RecruitTrait[] Traits { get; private set; }// used for personality related checks and collects. So not stats that are cross refrence like crowd football.
        public RecruitSex Sex { get; private set; }
        public string Backstory { get; private set; }
        public string PreviousOccupation { get; private set; }
        public int[] Face { get; private set; }
        public bool recruited { get; set; }

        public Mission CurrentMission { get; set; } // If this is null, the recruit is either in prep or was not allocated a sensible mission, i.e. they got drunk.

        public event System.Action<Recruit> OnChanged;

        public static int MaxHeat { get { return 100; } }

        public Recruit(int id, RecruitName name, RecruitStats stats, RecruitTrait[] traits, RecruitSex sex, string backstory, string occupation, float initialCost, float weeklyCost, int[] face)
        {
            ID = id;
            Name = name;
            this.Stats = stats;
            // Stats and Items get this recruit's change callback, so edits inside them also raise
            // OnChanged.
            stats.onChanged = onElementChanged;
            Traits = traits;
            Sex = sex;
            Backstory = backstory;
            PreviousOccupation = occupation;
            InitialCost = initialCost;
            WeeklyCost = weeklyCost;
            Face = face;
            CurrentState = RecruitState.Normal;
            Items = new RecruitItems(onElementChanged);
            recruited = false;
        }

        public void ChangeHeat(int value)
        {
            // This goes through the Heat setter, so the clamp and the event both apply.
            Heat += value;
        }

        private RecruitState currentState;
        public RecruitState CurrentState
        {
            get
            {
                return currentState;
            }
            set
            {
                // Dead is final: once it is set, later assignments are ignored and raise no event.
                if(currentState == RecruitState.Dead)
                {
                    return;
                }
                currentState = value;
                onElementChanged();
            }
        }

        public PrepActionSpot currentConnectedActionSpot;

        private void onElementChanged() {
            // With no subscribers, as during construction, nothing is raised.
            if (OnChanged != null)
            {
                OnChanged.Invoke(this);
            }
        }
    }
}
