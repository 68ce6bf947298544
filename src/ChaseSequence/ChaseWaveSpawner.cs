/*
 * Spawns a wave of obstacles at its own position every spawnInterval seconds of chase time. The
 * wave is the prefab for the current difficulty, or the last one past the end of waves.
 */
using UnityEngine;

namespace ChaseSequence{
	public class ChaseWaveSpawner : MonoBehaviour 
	{
		public static ChaseWaveSpawner instance { get; private set; }

		public GameObject[] waves;
		public float spawnInterval = 3.0f;
		public int difficulty;

		private float timer;

		void Awake()
		{
			instance = this;
		}

		public void SetDifficulty(int newDifficulty)
		{
			difficulty = newDifficulty;
		}

		void Update()
		{
			timer += Time.deltaTime * ChaseSpeedController.instance.speed;
			if(timer < spawnInterval || waves.Length == 0){ return; }
			timer = 0.0f;
			Instantiate(waves[Mathf.Min(difficulty, waves.Length - 1)], transform.position, Quaternion.identity);
		}
	}
}
