/*
 * Moves a chase character between the lanes' y positions without touching x, and after
 * SetToFleeMode slides it right at a rate set by the chase speed. Move checks the lane bounds and
 * restarts MoveCoroutine. The coroutine updates currentLane at its start, raises onChangedLane,
 * then eases y along moveLaneInterpolation at a pace scaled by ChaseSpeedController's speed. Moves
 * are ignored while one is running or while canMove is false, unless forced.
 */
using UnityEngine;
using System.Collections;

namespace ChaseSequence{
	public class ChaseCharacterMover : MonoBehaviour {

		public Transform[] lanes;
		public AnimationCurve moveLaneInterpolation;
		public AnimationCurve horizontalFleeSpeedCurve;


		public bool canMove { get; set; }

		/// <summary>
		/// Instantly changes to a new lane
		/// </summary>
		public void SetTargetLane(int lane)
		{
			// Steps only one lane toward the target per call, and without force, so it does
			// nothing while a move is running.
			if(lane == currentLane){ return; }

			if(lane > currentLane)
			{
				Move(1, false);

			}
			else{

				Move(-1, false);
			}
		}

		public float fleeBaseSpeed = 3.0f;

		private bool isMoving;
		private bool fleeing;
		private int currentLane = 1;
		private float horizontalFleeSpeed;

		public int startLane = 1;


		public int currentDirection { get; set; }

		public event System.Action onChangedLane; 

		void Awake()
		{
			currentLane = startLane;
			currentDirection = 0;

			canMove = true;

			// startLane must be a valid index into lanes.
			AssignPosition(lanes[currentLane].position.y);
		}

		void Update()
		{
			if(fleeing)
			{
				// Example: highestSpeed 10, speed 6 and fleeBaseSpeed 3 give 12 units per second
				// to the right.
				float speedDifference = ChaseSpeedController.instance.highestSpeed - ChaseSpeedController.instance.speed;
				speedDifference *= fleeBaseSpeed;

				transform.Translate(Vector3.right * speedDifference * Time.deltaTime);
			}
		}

		public void Move(int direction, bool force)
		{
			if(isMoving || !canMove)
			{
				if(!force){ return; }
			}

			//if currentLane + direction is < 0 return;
			if(currentLane  + direction < 0){ return; }
			
			// if currentlane + direction >= lanes.length return
			if(currentLane  + direction > lanes.Length - 1){ return; }

			currentDirection = direction;
			
			// A forced move restarts from the current position, which may be between lanes.
			StopCoroutine("MoveCoroutine");
			StartCoroutine("MoveCoroutine");
		}

		IEnumerator MoveCoroutine()
		{
			isMoving = true;

			Vector3 startPos = transform.position;

			currentLane += currentDirection;

			Vector3 endPos = lanes[currentLane].position;

			if(onChangedLane != null)
			{
				onChangedLane();
			}
		
			float t = 0.0f;

			while(t < moveLaneInterpolation.lastTime())
			{
				// The move lasts lastTime() divided by speed: 0.5 at speed 2 takes 0.25 s, and at
				// speed 0 the loop never ends.
				t += Time.deltaTime * ChaseSpeedController.instance.speed;

				float l = moveLaneInterpolation.Evaluate(t);
				AssignPosition(Mathf.Lerp(startPos.y, endPos.y, l));

				yield return 0;
			}

			AssignPosition(endPos.y);

			currentDirection = 0;
			isMoving = false;
		}

		void AssignPosition(float y)
		{
			Vector3 pos = transform.position;
			pos.y = y;

			transform.position = pos;
		}


		public void SetToFleeMode()
		{
			if(fleeing){ return; }
			fleeing = true;

			isMoving = false;
		}
	}
}
