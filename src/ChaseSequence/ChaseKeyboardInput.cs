/*
 * Held arrow keys request lane moves each frame, repeating as each move finishes; up takes
 * priority.
 */
using UnityEngine;

namespace ChaseSequence{
	public class ChaseKeyboardInput : MonoBehaviour 
	{
		public ChaseCharacterMover mover;
		
		void Update () {

			if(Input.GetKey (KeyCode.UpArrow))
			{
				mover.Move(-1, false);
			}
			else if(Input.GetKey(KeyCode.DownArrow))
			{
				mover.Move(1, false);
			}
		}
	}
}
