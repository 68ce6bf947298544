using UnityEngine;

public class SphereMirror : MonoBehaviour {
	// Use this for initialization
	void Start () {
		Vector2[] newUV = transform.GetComponent<MeshFilter>().mesh.uv;
		for(int i=0; i< newUV.Length; i++)
		{
			// Mirrors each vertex horizontally in texture space, e.g. u 0.25 becomes 0.75 while v
			// stays.
			newUV[i] = new Vector2(1-newUV[i].x, newUV[i].y);
		}
		transform.GetComponent<MeshFilter>().mesh.uv = newUV;
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
