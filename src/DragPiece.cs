using UnityEngine;

public class DragPiece : MonoBehaviour {	
	private Vector3 initialPos;
	private Camera cam;
	private Plane plane;
	private FloorPlan fp;
	private PlayingPiece pp;
	/// <summary>
	/// Kept from mouse down so the piece centre, not the pivot, is held inside the radius.
	/// </summary>
	private Vector3 offset;//object's offset from dragobject.gameobject.transform.position relative to world centre (0,0,0)
	private float radius;	//The radius of the floor plan at its current layer
	private float yHeight;	//The height of the current layer
	private AudioSource audioSounds;
	private Vector3 dragVector;
	
	public void Start () {
		//Get main camera
		cam = Camera.main;
		audioSounds = cam.transform.audio;
		
		// Can't find main camera
		if(!cam) {
			Debug.LogError("Main Camera not found");
		}
	}
	
	public void setVars(FloorPlan _fp, PlayingPiece _pp)
	{
		fp = _fp;
		pp = _pp;
		radius = fp.getRadius();
		yHeight = fp.getLayers();
	}
	
	public void OnMouseDown() {
		
		// Only a fresh press starts a drag, and only when no menu, finished puzzle or other drag
		// is active.
		if (Input.GetMouseButtonDown(0) && !GameManager.gameMenuOn && !GameManager.isComplete && !GameManager.isDragging) {
			
			//Create a gesture plane float out from the center of the axis so that 
			//any object that is "grabbed" is offset from the center of the axis
			Plane gesturePlane = new Plane(cam.transform.position.normalized, pp.getCentre(false));
			
			//Create a ray from the mousPosition that will be used to create a plane to collide 
			//with the plane that is there to collide with the object being moved. 
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			
			dragVector = Vector3.Cross(cam.transform.position, Vector3.up);
			dragVector *= GameManager.dragOffset;
			// The cross vector grows with camera distance; clamping limits the side shift to
			// dragOffset units.
			dragVector = Vector3.ClampMagnitude(dragVector, GameManager.dragOffset); //Scale the drag offset by how far you've dragged the camera!
			if(GameManager.dragOffset < 0) { //In case the drag offset is negative for some reason, lengthen the drag vector and swap directions
				dragVector *= -1f;
			}
			
			//Get the point that is clicked
			float hit;

			if (gesturePlane.Raycast (ray, out hit)) {
				
				offset = pp.getCentre(false) - transform.position;
				
				// Remembers the grab point relative to the pivot so the piece does not jump to the
				// cursor.
				initialPos = transform.position - ray.GetPoint(hit);

				//Evaluate the cam and set the plane
				plane = new Plane( Vector3.up, pp.getCentre(false));
				
				// For juicy interface, switch the dragging on/off
				GameManager.isDragging = true;
				
				// First unhighlight current piece
				if(GameManager.currentPiece != null) {
					PlayingPiece p = (PlayingPiece) GameManager.currentPiece;
					if(!p.isHinted) {
						p.dimColour();
					}
				}
				
				if(GameManager.soundOn) {
					audioSounds.PlayOneShot(GameManager.pickupSound);
				}
				
				// Store current piece
				GameManager.currentPiece = pp;
				pp.brightenColour();
			}
		}
	}
	
	//Use the OnMouseDrag to find out the position to move it to.
	public void OnMouseDrag() {
		
		if (Input.GetMouseButton (0) && !GameManager.gameMenuOn && !GameManager.isComplete && GameManager.isDragging) {
			
			//Camera.main.ScreenPointToRay Generates a ray going from the the camera through Screen position
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			
			//Prepare the hit variable
			float hit;
			
			if (plane.Raycast (ray, out hit)) {//This is where the collision takes place
				//The new position of the ground piece
				Vector3 newPos = ray.GetPoint (hit) + initialPos;
				// y is zeroed so the radius test uses horizontal distance only.
				newPos.y = 0;
				
				//Check if the new position is outside of the radius
				//Move it back to the edge of the radius if so
				Vector3 v = newPos + offset;
				if(v.magnitude > radius) {
					// Pulls the piece centre back onto the circle of the given radius, e.g. radius
					// 5 and centre at (6,0,8) becomes (3,0,4).
					newPos = ((newPos + offset).normalized * radius) - offset;
				}
				//Assign to the new height
				newPos.y = yHeight;
			
				//Now add the offset vector
				transform.position = newPos + dragVector;
				
				//And update the shadow
				pp.snapShadow(snapPos());
				pp.setShadowHeight();
				pp.showShadow();
			}
		}
	}
	
	public void OnMouseUp() {
		
		if (!GameManager.isComplete && !GameManager.gameMenuOn && GameManager.isDragging) {
			// Cleared first so the camera responds again even when placement fails.
			GameManager.isDragging = false;

			//Only try to put it in place if it's occupying 8 squares or fewer in the height direction
			if(pp.canPlace(fp)) {
				GameManager.movesTaken++;//Only add 1 to move when it's moved in the way
	
				Vector3 newPos = snapPos();
				// Snap horizontally now; only the following tween changes the height.
				gameObject.transform.position = new Vector3(newPos.x, gameObject.transform.position.y, newPos.z);
				
				//Want the GO to drop off the standard height
				float height = pp.sl.getDropHeight(pp);
				newPos.y = height; //Change height to custom height for this level heightfactor
		
				LeanTween.move(gameObject, newPos, 0.25f)
					.setOnComplete(pieceDropped);
			} else {
				pp.hideShadow();
				pp.snapShadow(pp.ringPos);
				// A refused drop returns the piece to its ring position and its shadow with it.
				LeanTween.move(gameObject, pp.ringPos, 0.25f);
			}
		}
	}
	
	Vector3 snapPos() {
		Vector3 newPos = transform.position;
		const float gridSize = 1.0f;
		
		//Move to the grid
		Vector3 calcPos = fp.getCentre();
		// Keeps the snap grid aligned with the floor plan centre, e.g. centre x 0.5 gives snapped
		// x values 0.5, 1.5, 2.5.
		Vector3 delta = new Vector3((calcPos.x)%gridSize, 0, (calcPos.z)%gridSize);
		return new Vector3(Mathf.RoundToInt(newPos.x-delta.x), 0, Mathf.RoundToInt(newPos.z-delta.z)) + delta;
	}
	
	void pieceDropped() {
		if(GameManager.soundOn) {
			audioSounds.PlayOneShot(GameManager.putdownSound);
		}

		//Hide the shadow perhaps!
		pp.hideShadow();
		
		//Test for victory at the very end, as the puzzle can complete after painting it
		pp.sl.isPuzzleComplete(false);
	}
	
	//Draw lines from the piece to the world centre and along its offset
	void OnDrawGizmos() {
		Gizmos.color = Color.red;
		Gizmos.DrawLine (transform.position,Vector3.zero);
		Gizmos.color = Color.white;
		Gizmos.DrawLine (transform.position,transform.position + offset);
	}
}
