using UnityEngine;

namespace UnitySampleAssets._2D
{
    public class StartScript : MonoBehaviour {

        // Set by the tap that starts the game. PlatformerCharacter2D moves only while it is set.
        public static bool start = false;

        // Set by a menu selection. From then on taps no longer start the game.
        public static bool menuSelect = false;

        // The start button's own collider, which Platformer2DUserControl tests touches against.
        public static Collider2D collider;

        /// <summary>
        /// Sits on the start button. Every load of the level begins at the title.
        /// </summary>
        void Awake()
        {
            collider = collider2D;
            start = false;
            menuSelect = false;
        }
    }
}
