// The maker's runtime library, SelbeRio.Interface, written from its callers: the base class of every mini-game.
using UnityEngine;

namespace SelbeRio.Interface
{
    public class MainGameScript : MonoBehaviour
    {
        protected bool gameIsDead;

        /// <summary>Ends the game with its result: 1 won, 0 lost.</summary>
        public void die(int result)
        {
            gameIsDead = true;
            Debug.Log("die(" + result + ")");
        }
    }
}
