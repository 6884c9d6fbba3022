using UnityEngine;

namespace UnitySampleAssets._2D
{   
    public class Restarter : MonoBehaviour
    {
        void OnTriggerEnter2D(Collider2D other)
        {

            // Check if the gameobject entering this trigger is tagged "Player"
            if (other.tag == "Player")
            {
                // If it is, restart the current level.
                ScoreScript.score = 0;
                // The score is zeroed and stored prefs such as HighScore are written before the
                // level reloads.
                PlayerPrefs.Save();
                Application.LoadLevel(Application.loadedLevelName);
                
            }
        }        
    }
}
