/*
 * Stretches this object's mesh over the load camera's whole view at depth 100 and keeps the object
 * alive across scene loads.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
public class LastSceneAfterImage : MonoBehaviour
{
    public Camera loadCamera;

    void Awake()
    {
        Mesh mesh = GetComponent<MeshFilter>().mesh;
        Vector3[] meshVertices = new Vector3[4];
        // Only the vertex positions are replaced, so the existing triangles keep indexing these
        // four slots in this corner order.
        meshVertices[0] = loadCamera.ViewportToWorldPoint(new Vector3(0, 0, 100));
		meshVertices[1] = loadCamera.ViewportToWorldPoint(new Vector3(1, 1, 100));
		meshVertices[2] = loadCamera.ViewportToWorldPoint(new Vector3(1, 0, 100));
		meshVertices[3] = loadCamera.ViewportToWorldPoint(new Vector3(0, 1, 100));
        mesh.vertices = meshVertices;

        DontDestroyOnLoad(this.gameObject);
    }
}
