/*
 * A chest that a slamming player breaks open for coins, with an explosion and camera shake.
 * Touching it without slamming restarts the level.
 */
using UnityEngine;

namespace UnitySampleAssets._2D
{
    public class ChestCollision : MonoBehaviour {

        private Animator anim;

        // Exploded pieces of the enemy.
        private Vector3 explosionPosition;
        public GameObject explosion;

        // No rotation.
        private Quaternion explosionRotation = Quaternion.identity;

        // Give the player some
        public int coins = 5;

        void OnTriggerEnter2D(Collider2D other)
        {		
            // Did the player hit the enemy?
            if(other.tag == "Player" && PlatformerCharacter2D.slamming)
            {
                // Coins go to the persisted total rather than the round score, so they are kept
                // when the level reloads.
                PlayerPrefs.SetInt("CoinScore", PlayerPrefs.GetInt("CoinScore") + coins);
                
                // Uses a 2.5 offset instead of the enemies' 4.5.
                explosionPosition = new Vector3(this.rigidbody2D.position.x + 2.5f, 0f, -7f);
                Instantiate(explosion, explosionPosition, explosionRotation);
                PlatformerCharacter2D.shakeCamera = true;
                // Destroy us.
                Destroy (gameObject);
            }
            else if (other.tag == "Player" && !PlatformerCharacter2D.slamming) {
                ScoreScript.score = 0;
                PlayerPrefs.Save();
                Application.LoadLevel(Application.loadedLevelName);
            }
        }
    }
}
