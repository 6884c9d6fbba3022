using UnityEngine;

namespace UnitySampleAssets._2D
{
    public class ScoreScript : MonoBehaviour {

        // The score of the current run. Slammed boats add to it, and every restart sets it back to 0.
        public static int score = 0;
    }
}
