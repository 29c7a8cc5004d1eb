/*
 * Wraps one trait name, set once through the constructor.
 */
using UnityEngine;

namespace Heist {
    public class RecruitTrait {
        public RecruitTrait(string trait) {
            Trait = trait;
        }

        public string Trait { get; private set; }
    }
}
