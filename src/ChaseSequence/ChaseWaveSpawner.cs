/*
 * Spawns a wave of obstacles at its own position every spawnInterval seconds of chase time. The
 * wave is the prefab for the current difficulty, or the last one past the end of waves. Waves
 * scroll left at scrollSpeed times the chase speed and are removed once past despawnX.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ChaseSequence{
	public class ChaseWaveSpawner : MonoBehaviour 
	{
		public static ChaseWaveSpawner instance { get; private set; }

		public GameObject[] waves;
		public float spawnInterval = 3.0f;
		public int difficulty;
		public float scrollSpeed = 5.0f;
		public float despawnX = -20.0f;

		private float timer;
		private List<GameObject> spawned = new List<GameObject>();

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
			float step = Time.deltaTime * ChaseSpeedController.instance.speed;
			spawned.RemoveAll(w => w == null);
			foreach(GameObject wave in spawned)
			{
				wave.transform.Translate(Vector3.left * scrollSpeed * step);
				if(wave.transform.position.x < despawnX){ Destroy(wave); }
			}
			timer += step;
			if(timer < spawnInterval || waves.Length == 0){ return; }
			timer = 0.0f;
			spawned.Add((GameObject)Instantiate(waves[Mathf.Min(difficulty, waves.Length - 1)], transform.position, Quaternion.identity));
		}
	}
}
