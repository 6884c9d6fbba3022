using UnityEngine;

namespace UnitySampleAssets._2D
{
    public class SpawnIce : MonoBehaviour {

        // Set once the player has hit the tutorial obstacle.
        public static bool tutOver = false;
    }
}
