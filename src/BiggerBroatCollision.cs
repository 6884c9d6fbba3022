/*
 * Handles trigger contact with this enemy. A slamming player earns 15 points, spawns an explosion
 * and a points label, shakes the camera and removes the enemy. Any other contact resets the score
 * and reloads the current level.
 */
using UnityEngine;

namespace UnitySampleAssets._2D
{
    public class BiggerBroatCollision : MonoBehaviour {

        private Animator anim;

        // Exploded pieces of the enemy.
        private Vector3 explosionPosition;
        public GameObject explosion;

        public GameObject Fifteen;
        private Vector3 FifteenPosition;

        // No rotation.
        private Quaternion explosionRotation = Quaternion.identity;

        void OnTriggerEnter2D(Collider2D other)
        {		
            // Did the player hit the enemy?
            if(other.tag == "Player" && PlatformerCharacter2D.slamming)
            {
                ScoreScript.score += 15;
                
                // The stored high score is only replaced when the running score beats it.
                if (ScoreScript.score > PlayerPrefs.GetInt("HighScore"))
                {
                    PlayerPrefs.SetInt("HighScore", ScoreScript.score);
                }
                
                // Positions use only the body's x and fix y and z, so a body at x = 10 places the
                // explosion at (14.5, 0, -7) and the label at (12.5, 2, -15).
                explosionPosition = new Vector3(this.rigidbody2D.position.x + 4.5f, 0f, -7f);
                Instantiate(explosion, explosionPosition, explosionRotation);
                
                FifteenPosition = new Vector3(this.rigidbody2D.position.x + 2.5f, 2f, -15f);
                Instantiate(Fifteen, FifteenPosition, explosionRotation);
                
                PlatformerCharacter2D.shakeCamera = true;
                
                // Destroy us.
                Destroy (gameObject);
            }
            else {
                // Reached by every collider that is not a slamming player, including ones not
                // tagged Player.
                ScoreScript.score = 0;
                PlayerPrefs.Save();
                Application.LoadLevel(Application.loadedLevelName);
            }
        }
    }
}
