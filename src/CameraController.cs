using UnityEngine;

/// <summary>
/// Orbits the camera about the world origin and keeps it aimed at target; input is ignored while a
/// piece is dragged, dropped or tiled so gestures never move the view mid-move.
/// </summary>
public class CameraController : MonoBehaviour {
	
	public Transform target;
	Vector3 currentPos;
	Vector3 camVelocity;
	
	public float distance = 40.0f;
	public float xSpeed = 200.0f;
	public float ySpeed = 175.0f;
	public float yMinLimit = 2.0f;
	public float yMaxLimit = 70.0f;
	public float zoomSpeed = 2.0f;
	public float smoothTime = 0.3f;
	public float maximumRotationSpeed = 8.0f;
	public float minZoom = 30.0f;
	public float maxZoom = 60.0f;
	
	// Use this for initialization
	void Start () {
	
		// Start at equal height and back distance, i.e. 45 degrees above the floor, for distance
		// 40 that is (0, 40, -40).
		transform.position = new Vector3(0, distance, -distance);
		
		// Assumes a StartLevel exists in the scene; without one sl is null and the fp check
		// throws.
		StartLevel sl = GameObject.FindObjectOfType<StartLevel>();
		if(sl.fp)
		{		
			//Center on the floor plan  
			float newY = sl.fp.getLayers()/2.0f - 0.5f;
			
			if(sl.fp) {	
				target.transform.position = new Vector3(0, newY, 0);
			}
		}else
		{
			target.transform.position = Vector3.zero;
		}
		
		transform.LookAt(target.position);
		
		//If GameManager stored lockedCamera then lock it on start
		if(GameManager.isCameraLocked)
		{
			cameraLocking();
		}
	}
	
	public void cameraLocking()
	{
		// Lock from current pos, x and z
		if(GameManager.isCameraLocked)
		{
			// Scaling x and z by 0.01 leaves the camera almost straight above the target, not
			// exactly, so the cross product used for vertical rotation never becomes zero.
			LeanTween.move(this.gameObject, 
				new Vector3(transform.position.x*0.01f, distance, transform.position.z*0.01f), 0.5f) // Not locked at 0.0f
				.setOnUpdate(lookat);
		} else // Reset the camera
		{
			// Rotate down
			Vector3 t = transform.position;
			Vector3 destPos;
			// Flattening y to 1% and rescaling to sqrt(2)*distance puts the camera back at the
			// start radius, about 56.6 for distance 40.
			destPos = new Vector3(t.x, transform.position.y*0.01f, transform.position.z);
			destPos.Normalize();
			destPos = destPos * Mathf.Sqrt(2.0f*distance*distance);
			
			LeanTween.move(this.gameObject, 
				destPos,
				0.5f).setOnUpdate(lookat);
		
		}
	}
	
	/// <summary>
	/// Called by LeanTween on every tween step so the camera keeps facing the target while it
	/// moves.
	/// </summary>
	void lookat(float f)
	{
		transform.LookAt(target);
	}
	
	void LateUpdate() {
		// Don't do anything if target is not defined 
		if (!target || GameManager.isDragging || GameManager.isDropping || GameManager.isTiling)
			return;
		
		//Zooming in an out
		// If there are two touches on the device...
		if (Input.touchCount == 2)
		{	
			// Store both touches.
			Touch touchZero = Input.GetTouch(0);
			Touch touchOne = Input.GetTouch(1);
	
			// Find the position in the previous frame of each touch.
			Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
			Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;
	
			// Find the magnitude of the vector (the distance) between the touches in each frame.
			float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
			float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;
	
			// Find the difference in the distances between each frame.
			float deltaMagnitudeDiff = touchDeltaMag - prevTouchDeltaMag;
	
			// Pinch pixels are scaled by 0.25, so a 40 pixel spread moves the camera 10 units
			// toward the origin.
			float damping = 0.25f;
	
			// Move the camera towards or away from the centre based on the change in distance between the touches.
			Vector3 pinchPos = Vector3.MoveTowards(transform.position, Vector3.zero, deltaMagnitudeDiff * damping);
	
			// Don't get too close or too far
			if(pinchPos.magnitude > minZoom && pinchPos.magnitude < maxZoom)
			{
				transform.position = pinchPos;
			}
			// A pinch frame never also rotates.
			return;
		}
		
		// Check for scrollwheel
	    if( Input.GetAxis("Mouse ScrollWheel") != 0.0f )
		{
			float zoomD = Input.GetAxis("Mouse ScrollWheel");
			// Zoom moves toward the target but the limit is measured from the world origin.
			Vector3 destPos = Vector3.MoveTowards(transform.position, target.position, zoomD * zoomSpeed);
			
			// Don't get too close or too far
			float newDist = destPos.magnitude;
			if(newDist > minZoom && newDist < maxZoom)
			{
				transform.position = destPos;
			}
			return;
	    }
		
		//Rotating camera
		//Apply the mouse movements to the vector
		//Only move camera with mouse down when there are no touches  
		if (Input.GetMouseButton (0) && Input.touchCount == 0) {
			float rotX = Input.GetAxis("Mouse X") * xSpeed * 0.02f;
			float rotY = Input.GetAxis("Mouse Y") * ySpeed * 0.02f;
			currentPos = new Vector3(rotX, rotY, 0);
		}
		
		//For mobile devices, use itouch.deltaPos instead
		if (Input.touchCount == 1) {
			Touch myTouch = Input.GetTouch(0);
			
			if (myTouch.phase == TouchPhase.Moved) {
				Vector3 touchDelta = Input.GetTouch(0).deltaPosition;
				touchDelta.x = touchDelta.x * xSpeed * 0.002f;
				// Touch y is negated so dragging up tilts the same way as the mouse; the 0.002
				// factor is ten times smaller than the mouse one.
				touchDelta.y = -touchDelta.y * ySpeed * 0.002f;
				
				currentPos = touchDelta;
			} else if (myTouch.phase == TouchPhase.Stationary) {
				currentPos = Vector3.zero;
			}
		}
		
		if (!Input.GetMouseButton(0) && Input.touchCount == 0) {
			// After release the last velocity decays toward zero over smoothTime, giving the
			// camera inertia.
			currentPos = Vector3.SmoothDamp(currentPos, Vector3.zero, ref camVelocity, smoothTime);
			if (currentPos.sqrMagnitude < 0.01)
				return;
		}
		
		if(currentPos.sqrMagnitude < 0.01) {
			currentPos = Vector3.zero;
			return;
		}
		
		// Prevents camera spazzes caused by extreme values for TouchDelta
		currentPos = Vector3.ClampMagnitude(currentPos, maximumRotationSpeed);
		
		//Apply the movement to the camera
		//First left and right
		transform.RotateAround(Vector3.zero, Vector3.up, currentPos.x);
		
		//Second up and down- using cross product to get which "direction" we're going
		Vector3 crossVec = Vector3.Cross(transform.position, Vector3.up);
		// The axis is perpendicular to both the camera offset and up, so this rotation tilts the
		// camera over the top or down toward the floor.
		transform.RotateAround(Vector3.zero, crossVec, currentPos.y);
		
		//Prevent rotation if we're too far up, or "flipped over"
		float currVerticalAngle = Vector3.Angle(transform.position, Vector3.up);
		Vector3 currCross = Vector3.Cross(transform.position, Vector3.up);
		
		// A sign change in the cross vector means the camera passed over the pole; that, or
		// leaving the 2..70 degree band, undoes the tilt just applied. When locked, any angle
		// above 5 degrees is refused, so only horizontal spin remains.
		if(Mathf.Sign(crossVec.x) != Mathf.Sign(currCross.x) || currVerticalAngle > 70f || currVerticalAngle < 2f
			|| (GameManager.isCameraLocked && currVerticalAngle > 5f)) { //if Cam locked, cannot rotate.
			transform.RotateAround(Vector3.zero, crossVec, -currentPos.y);
		}
		
		// Always look at the target
		transform.LookAt(target);
	}
}
