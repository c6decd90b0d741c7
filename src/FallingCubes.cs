using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Moves one decorative cube down through its container and respawns it at the top with a new
/// position, size and speed; behaviour depends on the loaded scene.
/// </summary>
public class FallingCubes : MonoBehaviour {

	// resolution of plane 
	public float minX;
	public float maxX;
	public float maxY;
	public float minY;
	public float zdepth;
	public float zdepth_credits;//testing seperate depth for authors scene

	// scale ranges = 1.5^3^(range) [0.5..2.0]
	public float minScale;
	public float maxScale;
	public float minSpeed; 
	public float maxSpeed; 

	public GameObject containerGO;
	public GameObject lightsGO;

	// speed
	private float speed; 

	// celebration mode or chilling mode
	private string currSceneName;
	private float depth;
	private GameObject cam;

	// stores some factors which are determined by the scene
	// these are used in RandomisePos() to affect the behaviour
	private float speedFactor;
	private float widthFactor; 
	private float scaleFactor;

	// map of scene names to number identifiers
	private static Dictionary<string, int> sceneIds = new Dictionary<string, int>(2)
	{
		{"creditsMenu", 0},
		{"startLevel", 1}
	};

	// Use this for initialization
	void Start () {
		InitFallers ();
	}

	// can also call in Update ! 
	void InitFallers() {

		currSceneName = Application.loadedLevelName;
		lightsGO.SetActive (true);

		// default values
		speedFactor = 1f;
		widthFactor = 1f;
		scaleFactor = 1f;

		// set container defaults
		// sadly this particular dynamic parenting stuff doesn't work too well for production, as any given level can run as the very first scene and this makes those scene-init functions run twice. maybe it would if the instantiation was done at runtime. or if the order of the objects loaded were deterministic
		containerGO.transform.parent = null;
		containerGO.transform.localPosition = Vector3.zero;
		containerGO.transform.localRotation = Quaternion.identity;
		containerGO.transform.localScale = Vector3.one;

		// set values specific to various scenes
		int sceneId;
		// Unknown scene names use the default depth.
		if (currSceneName == null || !sceneIds.TryGetValue (currSceneName, out sceneId)) {
			sceneId = -1;
		}
		switch (sceneId) {
			case 0: // creditsMenu
				depth = zdepth_credits;
				break;
			case 1: // startLevel
				
				// make the lights invisible
				lightsGO.SetActive (false);

				// bind the plane to the move of the camera, make plane much bigger
				cam = GameObject.Find ("mainGameCamera");
				// In startLevel the cubes follow the camera, 50 units ahead of it and scaled by 4.
				containerGO.transform.parent = cam.transform;
				containerGO.transform.localPosition = new Vector3 (0, -3.0f, 50.0f);
				containerGO.transform.localRotation = Quaternion.identity;

				//scale down vertical field, spaces in horizontal field shouldn't be seen, and single falling objects shouldn't be too big, balance the total number to account for this single size-change.
				containerGO.transform.localScale = new Vector3 (4.0f, 4.0f, 4.0f);


				speedFactor = 3;
				widthFactor = 1f;
				scaleFactor = 1;

				// set depth back to normal
				depth = zdepth;
			break;
			default:
				depth = zdepth;
			break;
		}

		// update the position to take into account the parent, etc. 
		RandomisePos (currSceneName == "creditsMenu");
	}
	
	// Call this function, using a flag on whether to exclude the center when initializing the new cube.
	void RandomisePos(bool excludeCenter) {

		// Create a random offset so the cubes "fall" from random spots
		float offsetX = Random.Range(minX, maxX);
		// Ensure that this spot is not directly behind the text!
		if(excludeCenter) {
			// In the credits scene positions within 3.3 of the centre are excluded; this needs
			// maxX above 3.3 and minX below -3.3.
			if(offsetX > 0) {
				offsetX = Random.Range(3.3f, maxX);
			}else {
				offsetX = Random.Range(minX, -3.3f);
			}
		}

		offsetX *= widthFactor;
		
		// Create a random cube scale
		float scale = scaleFactor * Random.Range(minScale, maxScale);
		
		// Create a random speed to fall
		speed = speedFactor * Random.Range(minSpeed, maxSpeed);
		
		// Set the cube's position to create the "falling" effect
		// Note: depth is relative to scaling the containing GO, above
		gameObject.transform.localPosition = new Vector3(offsetX, maxY, depth);
		gameObject.transform.localRotation = Quaternion.identity;

		//Randomly scale the object to break that uniform look
		gameObject.transform.localScale = new Vector3(scale, scale, scale);
	}

	// Update movement, slowly slide from top to down 
	void Update () {
			// Apply the movement!
			transform.Translate(0, -speed * Time.deltaTime, 0, Space.Self);

			// Check if it fell below the bottom
			if(transform.localPosition.y < minY) {
				
				// Randomise it to start at the top again
				RandomisePos(currSceneName == "creditsMenu");
			}

			// Re-initialises when the scene changes because this object can outlive the scene that
			// created it.
			if (Application.loadedLevelName != currSceneName)
			{
				InitFallers ();
			}
	}
}
