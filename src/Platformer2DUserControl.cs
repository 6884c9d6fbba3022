/*
 * Gathers jump and menu-select input every frame and passes it, with the horizontal axis, to
 * PlatformerCharacter2D.Move on each physics step.
 */
using UnityEngine;
using UnitySampleAssets.CrossPlatformInput;

namespace UnitySampleAssets._2D
{
	[RequireComponent(typeof(PlatformerCharacter2D))]
	public class Platformer2DUserControl : MonoBehaviour
	{
		private PlatformerCharacter2D character;
		/// <summary>
		/// Both flags latch true in Update and are cleared only after FixedUpdate hands them on, so
		/// a press between physics steps is not lost.
		/// </summary>
		private bool jump;
		private bool menuSelect;
		
		
		private void Awake()
		{
			character = GetComponent<PlatformerCharacter2D>();
		}
		
		
		private void Update()
		{
			if(!jump)
			{
				// Read the jump input in Update so button presses aren't missed.
				jump = Input.GetButtonDown("Jump");
			}
			
			if (!jump) {
				// Any touch that begins this frame counts as a jump, wherever it lands.
				foreach (Touch touch in Input.touches) {
					if(touch.phase == TouchPhase.Began)
					{
						jump = true;
					}
				}
			}
			
			if (!menuSelect) {
				menuSelect = Input.GetButtonDown("Submit");
			}
			
			if (!menuSelect) {
				// Unlike jump, a touch in any phase counts here if it lies over
				// StartScript.collider.
				foreach (Touch touch in Input.touches) {
					Vector3 touchLocation = Camera.main.ScreenToWorldPoint(touch.position);
					Vector2 touchPosition = new Vector2(touchLocation.x, touchLocation.y);
					if (StartScript.collider == Physics2D.OverlapPoint(touchPosition)) {
						menuSelect = true;
					}
				}
			}
		}
		
		
		private void FixedUpdate()
		{
			// Read the inputs.
			float h = CrossPlatformInputManager.GetAxis("Horizontal");
			
			// Pass all parameters to the character control script.
			character.Move(h, menuSelect, jump);
			// Cleared after Move so that each latched press reaches the character once.
			menuSelect = false;
			jump = false;
		}
	}
}
