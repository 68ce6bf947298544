/*
 * Plays soundToTrigger at the start of each lane change made by the ChaseCharacterMover on this
 * object.
 */
using UnityEngine;

namespace ChaseSequence{
	public class ChaseOnLaneSwitchPlaySound : MonoBehaviour
	{
		public SoundSource soundToTrigger;

		void Awake()
		{
			GetComponent<ChaseCharacterMover>().onChangedLane += OnSwitchLane;
		}

		void OnSwitchLane()
		{
			soundToTrigger.PlaySound();
		}
	}
}
