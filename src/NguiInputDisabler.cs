/*
 * Keeps its box collider enabled exactly while the shared token counter holds any token; the
 * object whose Awake ran last becomes the static instance.
 */
using UnityEngine;

public class NguiInputDisabler : MonoBehaviour
{
	private BoxCollider col;

	public static NguiInputDisabler instance { get; private set; }

	public TokenCounter disableCounter = new TokenCounter();

	void Awake()
	{
		instance = this;
		col = GetComponent<BoxCollider>();
	}

	void Update()
	{
		col.enabled = !disableCounter.Empty;
	}
}
