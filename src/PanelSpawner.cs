/*
 * Adds an instance of the panel prefab as a child during Awake.
 */
using UnityEngine;

public class PanelSpawner : MonoBehaviour
{
    public UIPanel panelToSpawn;

    void Awake()
    {
        NGUITools.AddChild(gameObject, panelToSpawn.gameObject);
    }

	void Update()
    {
	
	}
}
