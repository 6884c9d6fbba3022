/*
 * Destroys the gull when the player touches it, slamming or not. It spawns an explosion one unit
 * up and right of the gull's transform.
 */
using UnityEngine;

namespace UnitySampleAssets._2D
{
    public class GullCollision : MonoBehaviour {

        // Exploded Water Gull.
        private Vector3 explosionPosition;
        public GameObject explosion;

        /// <summary>
        /// Tilted -90 degrees about x, unlike the other collision scripts' unrotated explosions.
        /// </summary>
        private Quaternion explosionRotation = Quaternion.Euler (-90, 0, 0);

        void OnTriggerEnter2D(Collider2D other)
        {		
            // Did the player hit the enemy?
            if(other.tag == "Player")
            {
                explosionPosition = new Vector3(this.transform.position.x + 1f, this.transform.position.y + 1f, -7f);
                Instantiate(explosion, explosionPosition, explosionRotation);

                Destroy(this.gameObject);
            }
        }
    }
}
