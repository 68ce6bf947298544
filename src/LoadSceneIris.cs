/*
 * Runs an iris transition that survives a scene load. Awake closes the iris mesh by pulling its
 * inner vertices to the centre. Open later centres the iris on the interaction leading back to the
 * scene just left, or on the screen centre, widens it again and then destroys the object. The
 * animating flag is true only while the closing tween runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LoadSceneIris : MonoBehaviour
{
    public AnimationCurve scaleCurve;
	public Camera camera;

	Mesh mesh;

	bool initialised = false;

	/// <summary>
	/// Index and rest position of each vertex lying within centerVertexDistanceThreshold of the
	/// mesh's local origin; only these vertices move, and the rest of the mesh stays fixed.
	/// </summary>
	List<CenterVertex> centerVertices = new List<CenterVertex>();
	public float centerVertexDistanceThreshold = 100;

	public bool animating { get; private set; }

	public void SetPosition(Vector3 screenPosition) {
		// Only x and y of the world point are used; the z of screenPosition sets the depth at
		// which the iris camera unprojects.
		Vector3 worldPosition = camera.ScreenToWorldPoint (screenPosition);
		TransformExtensions.SetPosition2D (transform.Find ("BertramIris/default"), new Vector2 (worldPosition.x, worldPosition.y));
	}

	void Awake()
	{
		DontDestroyOnLoad(this.gameObject);
        animating = false;

		mesh = transform.Find ("BertramIris/default").GetComponent<MeshFilter>().mesh;
		for (int i = 0; i < mesh.vertices.Length; ++i) {
			Vector3 vertexPosition = mesh.vertices[i];
			if (vertexPosition.magnitude < centerVertexDistanceThreshold) {
				CenterVertex newCenterVertex = new CenterVertex ();
				newCenterVertex.index = i;
				newCenterVertex.position = vertexPosition;
				centerVertices.Add (newCenterVertex);
			}
		}
		StartCoroutine (CloseIris ());
	}

	IEnumerator CloseIris()
	{
		camera.clearFlags = CameraClearFlags.SolidColor;

        animating = true;
		// Puts time back to normal speed, undoing a zero the pause menu may have left.
		Time.timeScale = 1;

		yield return StartCoroutine(pTween.To(scaleCurve.lastTime(),
			delegate (float t) {
			// Mesh.vertices returns a copy, so the array is edited and then assigned back on each
			// step.
			Vector3[] meshVertices = mesh.vertices;
            foreach (CenterVertex cv in centerVertices) {
                    meshVertices[cv.index] = Vector3.Lerp(cv.position, Vector3.zero, t);
                }
			mesh.vertices = meshVertices;
		}));
        animating = false;
	}

	public void Open()
	{
		camera.clearFlags = CameraClearFlags.Nothing;

		CameFromSceneMessage message = CameFromSceneMessage.GetMessage ();

		if (message != null) {

			// Move to object in the scene
			EnterOtherSceneInteraction[] allEnterOtherSceneInteractions = (EnterOtherSceneInteraction[])GameObject.FindObjectsOfType(typeof(EnterOtherSceneInteraction));
			foreach(EnterOtherSceneInteraction interaction in allEnterOtherSceneInteractions)
			{
				// When several interactions match the scene name, the last one found decides the
				// position.
				if(interaction.otherSceneName == message.sceneName)
				{
					Vector3 newPosition = Camera.main.WorldToScreenPoint(interaction.transform.position);

					SetPosition(newPosition);
				}
			}
		} else {
			SetPosition (new Vector2 (Screen.width, Screen.height) * 0.5f);
		}
		StartCoroutine (OpenIris ());
	}

	IEnumerator OpenIris()
	{
		Time.timeScale = 1;

		yield return StartCoroutine(pTween.To(scaleCurve.lastTime(),
			delegate (float t) {
			Vector3[] meshVertices = mesh.vertices;
			foreach (CenterVertex cv in centerVertices) {
				meshVertices[cv.index] = Vector3.Lerp(Vector3.zero, cv.position, t);
			}
			mesh.vertices = meshVertices;
		}));

		// The whole transition object is removed once the iris is fully open.
		Destroy (gameObject);
	}

	class CenterVertex
	{
		public int index;
		public Vector3 position;
	}
}
