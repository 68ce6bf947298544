/*
 * Editor marker that draws a small cube whose colour depends on kind.
 */
using UnityEngine;

public class ChaseObject : MonoBehaviour 
{
	public int kind;
	
	void OnDrawGizmos()
	{
		// Values 0 to 6 choose a colour; any other kind keeps whatever colour Gizmos last used.
		switch(kind)
		{
			case 0:
				Gizmos.color = Color.red;
				break;
			case 1:
				Gizmos.color = Color.Lerp(Color.green, Color.black, 0.5f);
				break;
			case 2:
				Gizmos.color = Color.Lerp(Color.blue, Color.black, 0.5f);
				break;
			case 3:
				Gizmos.color = Color.Lerp(Color.cyan, Color.black, 0.5f);
				break;
			case 4:
				Gizmos.color = Color.Lerp(Color.yellow, Color.red, 0.5f);
				break;
			case 5:
				Gizmos.color = Color.Lerp(Color.yellow, Color.black, 0.5f);
				break;
			case 6:
				Gizmos.color = Color.Lerp(Color.red, Color.white, 0.5f);
				break;
		}
		
		Gizmos.DrawCube(transform.position, Vector3.one * 0.3f);
	}
}
