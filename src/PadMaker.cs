/*
 * Lets the player draw a paddle by dragging. Press raycasts onto layer 8 to set startPos. Drag
 * sets endPos, corrected for camera motion since the press. Update moves the root of the active
 * pad, either JumpPad or StickPaddle, to startPos. It rotates the pad to point from end to start
 * and sets its x scale to the clamped length. The unused pad is parked at 10000.
 */
using System;
using Boo.Lang.Runtime;

[System.Serializable]
public class PadMaker : UnityEngine.MonoBehaviour {
	public UnityEngine.Vector3 startPos;
	private UnityEngine.Vector3 oldStartPos;
	private UnityEngine.Vector3 oldEndPos;
	public UnityEngine.Vector3 endPos;
	private UnityEngine.Vector3 startScreenPos;

	public static UnityEngine.GameObject clickPlane;
	private UnityEngine.Transform pad;
	public float minSize;
	public float maxSize;
	public bool didPlacePad;

	public PadMaker() {
		startPos = new UnityEngine.Vector3(100, 100, 100);
		minSize = 1f;
		maxSize = 10f;
		didPlacePad = false;
	}

	public void Start() {
		clickPlane = UnityEngine.GameObject.Find("ClickPlane");
		clickPlane.active = false;
		guiTexture.enabled = true;
	}

	public void OnMouseDown() {
		if (enabled) {
			clickPlane.active = true;
			UnityEngine.Ray ray = UnityEngine.Camera.main.ScreenPointToRay(UnityEngine.Input.mousePosition);
			UnityEngine.RaycastHit hit = default(UnityEngine.RaycastHit);
			// The click plane is enabled only around the raycast, and the mask limits hits to
			// layer 8.
			if (UnityEngine.Physics.Raycast(ray, out hit, float.PositiveInfinity, 1 << 8)) {
				startPos = hit.point;
				startPos.z = 0;
				endPos = startPos;
				// Despite its name, this stores the camera's world position at press time.
				startScreenPos = UnityEngine.Camera.main.transform.position;
			}
			UnityEngine.Screen.showCursor = false;
			clickPlane.active = false;
		}
	}
    public void OnLevelWasLoaded(){
        this.enabled = true;
        didPlacePad = false;
    }
	public void OnMouseDrag() {
		if (enabled) {
			clickPlane.active = true;
			UnityEngine.Ray ray = UnityEngine.Camera.main.ScreenPointToRay(UnityEngine.Input.mousePosition);
			UnityEngine.RaycastHit hit = default(UnityEngine.RaycastHit);
			UnityEngine.Physics.Raycast(ray, out hit, float.PositiveInfinity, 1 << 8);
			endPos = hit.point;
			endPos.z = 0;
			// Subtracts the camera movement since the press: if the camera moved 3 units right,
			// endPos.x drops by 3.
			endPos.x = endPos.x - (UnityEngine.Camera.main.transform.position.x - startScreenPos.x);
			endPos.y = endPos.y - (UnityEngine.Camera.main.transform.position.y - startScreenPos.y);
			clickPlane.active = false;
		}
	}

	public void OnMouseUp() {
		if (enabled) {
			UnityEngine.Screen.showCursor = true;
			// didPlacePad stays true until the next level load clears it.
			didPlacePad = true;
		}
	}

	public void Update() {
		if (!pad) {
			object jumpPad = UnityEngine.Object.FindObjectOfType(typeof(JumpPad));
			if ((RuntimeServices.ToBool(jumpPad))) {
				pad = (UnityEngine.Transform)RuntimeServices.GetProperty(jumpPad, "transform");
			} else {
				return;
			}
		}
		if (GameManager.singleton.stickyPaddle) {
			if (RuntimeServices.ToBool(pad.GetComponentInChildren(typeof(JumpPad)))) {
				// Parks the current pad far away and takes the other type. oldStartPos is set to
				// the parking spot so the new pad is moved to startPos this frame.
				pad.position = new UnityEngine.Vector3(10000, 10000, 10000);
                pad = (UnityEngine.Transform)RuntimeServices.GetProperty(UnityEngine.Object.FindObjectOfType(typeof(StickPaddle)), "transform");
				oldStartPos = new UnityEngine.Vector3(10000, 10000, 10000);
			}
		} else {
			if (RuntimeServices.ToBool(pad.GetComponentInChildren(typeof(StickPaddle)))) {
				pad.position = new UnityEngine.Vector3(10000, 10000, 10000);
				pad = (UnityEngine.Transform)RuntimeServices.GetProperty(UnityEngine.Object.FindObjectOfType(typeof(JumpPad)), "transform");
				oldStartPos = new UnityEngine.Vector3(10000, 10000, 10000);
			}
		}
		// The root is moved so the whole hierarchy follows.
		while (pad.parent) {
			pad = pad.parent;
		}
		if (startPos != oldStartPos) {
			pad.position = startPos;
		}
		if (endPos != oldEndPos) {
			UnityEngine.Vector3 dif = startPos - endPos;
			// A drag of 12 units gives length 10, and one of 0.5 gives 1.
			float size = UnityEngine.Mathf.Clamp(dif.magnitude, minSize, maxSize);
			float angleD = UnityEngine.Mathf.Rad2Deg * UnityEngine.Mathf.Atan2(dif.y, dif.x);
			pad.eulerAngles = new UnityEngine.Vector3(0, 0, angleD);
			{
				UnityEngine.Vector3 scale = pad.localScale;
				scale.x = size;
				pad.localScale = scale;
			}
		}
		oldStartPos = startPos;
		oldEndPos = endPos;
	}
}
