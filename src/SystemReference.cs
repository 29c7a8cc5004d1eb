/*
 * Keeps the first instance to run Start in a static field and destroys the game object of any
 * later one.
 */
using UnityEngine;

namespace Heist {
    public class SystemReference : MonoBehaviour {

        public static SystemReference instance;
        public static PrepLogic prepLogic;
        
        void Start(){
            if (instance == null){
                instance = this;
            } else{
                Destroy(this.gameObject);
                return;
            }
        }
    }
}
