// Stand-in for NGUI's UIRoot (no NGUI here): the UI's top object; it scales itself so manualHeight UI pixels span a UI camera of orthographic size 1.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;

	void Start() { Rescale(); }
	void Update() { Rescale(); }

	void Rescale()
	{
		if (manualHeight <= 0) return;
		float s = 2f / manualHeight;
		if (transform.localScale != new Vector3(s, s, s)) transform.localScale = new Vector3(s, s, s);
	}
}
