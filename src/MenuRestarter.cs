/*
 * Each frame, every touch is tested against this object's collider. On a hit, the choice in
 * character is applied, then the score is zeroed, prefs are saved and the current level reloads.
 */
using UnityEngine;

namespace UnitySampleAssets._2D
{
	public class MenuRestarter : MonoBehaviour {

		public int character;

		// Update is called once per frame
		void Update () {
			foreach (Touch touch in Input.touches) {
				Vector3 touchLocation = Camera.main.ScreenToWorldPoint(touch.position);
				Vector2 touchPosition = new Vector2(touchLocation.x, touchLocation.y);
				if (this.gameObject.collider2D == Physics2D.OverlapPoint(touchPosition)) {
					// 0 selects Whale, -1 only restarts, and 2 records the shark unlock and
					// selects LaserShark. Any other value ignores the touch.
					if (character == 0)
					{
						PlayerPrefs.SetString("Character", "Whale");
						ScoreScript.score = 0;
						PlayerPrefs.Save();
						Application.LoadLevel(Application.loadedLevelName);
					}
					else if (character == -1)
					{
						ScoreScript.score = 0;
						PlayerPrefs.Save();
						Application.LoadLevel(Application.loadedLevelName);
					}
					else if (character == 2)
					{
						PlayerPrefs.SetInt("Unlocks", 1);
						PlayerPrefs.SetInt("SharkUnlock", 1);
						PlayerPrefs.SetString("Character", "LaserShark");
						ScoreScript.score = 0;
						PlayerPrefs.Save();
						Application.LoadLevel(Application.loadedLevelName);
					}
				}
			}
		}
	}
}
