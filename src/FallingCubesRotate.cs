/*
 * Spins the object each frame about world axes, at rx, ry and rz degrees per second scaled by
 * rotSpeed.
 */
using UnityEngine;

public class FallingCubesRotate : MonoBehaviour {
	public float rx;
	public float ry;
	public float rz;
	public float rotSpeed;
	
	// Update movement 
	void Update () {
		transform.Rotate (rx * rotSpeed * Time.deltaTime, ry * rotSpeed * Time.deltaTime, rz * rotSpeed * Time.deltaTime, Space.World);
	}
}
