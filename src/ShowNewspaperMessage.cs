/*
 * Once Persist is called, this object survives later scene loads.
 */
using UnityEngine;

public class ShowNewspaperMessage : MonoBehaviour
{
	public void Persist()
	{
		DontDestroyOnLoad (this);
	}
}
