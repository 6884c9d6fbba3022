/*
 * Marks the start of play when the player touches it: it spawns an explosion, asks for a camera
 * shake at the next splash, sets SpawnIce.tutOver and destroys itself.
 */
using UnityEngine;

namespace UnitySampleAssets._2D
{   
    public class StartBroatCollision : MonoBehaviour
    {
        Animator anim; 
        Quaternion explosionRotation = Quaternion.identity;
        Vector3 explosionPosition;
        public GameObject explosion;
        void OnTriggerEnter2D(Collider2D other)
        {

            // Check if the gameobject entering this trigger is tagged "Player"
            if (other.tag == "Player")
            {
                // Placed 3.5 units right of this body at water level.
                explosionPosition = new Vector3(rigidbody2D.position.x + 3.5f, 0f, -7f);
                Instantiate(explosion, explosionPosition, explosionRotation);
                PlatformerCharacter2D.shakeCamera = true;
                SpawnIce.tutOver = true;
                Destroy(this.gameObject);
            }
        }        
    }
}
