/*
 * Shows a hint widget under the NGUI root, placed at this object's on-screen position or at a
 * fixed GUI-space position, and fades it in and out along animation curves. Activate finds the UI
 * root and cameras, creates the widget once, optionally takes an inventory-hide token, places the
 * widget and fades it in. Deactivate returns the token and fades the widget out. Only the
 * activated flag is saved, and Start calls Activate again when that flag is already true, so a
 * restored hint comes back on screen.
 */
using UnityEngine;
using System.Collections;
using System.Text;

public class Hint : SerialisationBehaviour {
	public AnimationCurve fadeCurveIn;
	public AnimationCurve fadeCurveOut;
	public UIWidget hintPrefabTouch;
	public UIWidget hintPrefabMouse;

	public bool placeInGuiSpace;		// use GUI space for position rather than looking at the world position of the gameObject
	public bool topAnchoredInGUISpace;	// position is relative to the top of the screen
	public bool topCenteredInGUISpace;  // position is top centred
	public Vector2 positionInGuiSpace;

	public bool hideInventory;	// hides the inventory when the hint shows

	/// <summary>
	/// Created on the first Activate and reused by later ones; Deactivate only fades it out and
	/// never destroys it.
	/// </summary>
	UIWidget widget;
	bool activated = false;
	float guiHeight;

	Camera camera;
	Camera guiCamera;

	/// <summary>
	/// Taken in Activate and handed back in Deactivate when hideInventory is set, so the inventory
	/// stays hidden while this hint holds it.
	/// </summary>
	TokenCounter.Token inventoryHideToken;

	public bool Activated
	{
		get
		{
			return activated;
		}
	}

	void OnDrawGizmosSelected() {
		Gizmos.DrawWireSphere (this.transform.position, 0.1f);
	}

	void Start() {
		base.Start ();

		// A true value here comes from DeserialiseTokens or an earlier Activate, so the saved
		// shown state is rebuilt.
		if (activated) {
			Activate ();
		}
	}

	public void Activate () {
		
		GameObject root = GameObject.FindGameObjectWithTag("UIRoot");
		// Read on every Activate; UpdateScreenPos uses it as the GUI height and derives the GUI
		// width from the UI camera's aspect.
		guiHeight = root.GetComponent<UIRoot>().manualHeight;

		if (widget == null) {
			GameObject newGo = NGUITools.AddChild(root, hintPrefabTouch.gameObject);

			widget = newGo.GetComponent<UIWidget>();
			widget.gameObject.layer = 20;
		}

		camera = GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<Camera> ();
		guiCamera = GameObject.FindGameObjectWithTag ("UICamera").GetComponent<Camera> ();

		if (hideInventory) {
			inventoryHideToken = InventoryGUI.instance.AddHideCounter();
		}

		activated = true;

		UpdateScreenPos ();

		StartCoroutine (Fade (fadeCurveIn));
	}

	/// <summary>
	/// Placement is computed once per Activate, not every frame, so the widget does not follow the
	/// object if the object moves later.
	/// </summary>
	void UpdateScreenPos() {
		Vector3 vpp = camera.WorldToViewportPoint (this.transform.position);

		// Maps the viewport point into the main camera's rect, which gives a 0..1 screen fraction
		// even when the camera covers only part of the screen.
		float x = camera.rect.x + camera.rect.width * vpp.x;
		float y = camera.rect.y + camera.rect.height * vpp.y;
		
		Vector2 sp = new Vector2 (x, y);

		float guiAspectRatio = guiCamera.aspect;
		float guiCameraWidth = guiHeight * guiAspectRatio;

		// Converts the fraction to GUI units centred on the root: with guiHeight 768 and a 16:9
		// aspect (width about 1365), (0.5, 0.5) lands at (0, 0) and (1, 1) at about (683, 384).
		Vector3 epos = new Vector3 (
			              sp.x * guiCameraWidth - guiCameraWidth * 0.5f,
			              sp.y * guiHeight - guiHeight * 0.5f,
			              0
		              );

		// x is measured from the left edge. y is measured from the bottom, or from the top when
		// topAnchoredInGUISpace is set, so with height 768 a y of -100 gives 284.
		if(placeInGuiSpace) {

			epos.x = positionInGuiSpace.x - guiCameraWidth * 0.5f;
			if(topCenteredInGUISpace) {
				epos.x = 0f;
			}
			if(!topAnchoredInGUISpace) {
				epos.y = positionInGuiSpace.y - guiHeight * 0.5f;
			}
			if(topAnchoredInGUISpace) {
				epos.y = positionInGuiSpace.y + guiHeight * 0.5f;
			}
		}

		widget.transform.localPosition = epos;
	}

	public void Deactivate () {
		
		if (hideInventory) {
			InventoryGUI.instance.RemoveHideCounter(inventoryHideToken);
		}

		activated = false;

		StartCoroutine (Fade (fadeCurveOut));
	}

	/// <summary>
	/// The tween's value is used as time on the curve and ends at the curve's last key time, so the
	/// curve alone sets both the alpha shape and the duration.
	/// </summary>
	IEnumerator Fade(AnimationCurve curve){

		yield return StartCoroutine(pTween.To(curve.lastTime(), 0f, curve.lastTime(),
			delegate (float t) {
				widget.alpha = curve.Evaluate(t);
		}));
	}

	protected override void DeserialiseTokens (string[] tokens)
	{
		activated = SerialisationUtility.DeserialiseBool(tokens[0]);
	}

	public override void GetSerialisedString (System.Text.StringBuilder sb)
	{
		sb.Append(SerialisationUtility.Serialise(activated));
	}

	public override bool IsSingleInstance {
		get {
			return false;
		}
	}
}
