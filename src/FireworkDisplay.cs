/*
 * Shows a number of firework objects that grows with the current difficulty, from one for easy to
 * all four for challenge. Awake and Start both switch every firework off, so nothing shows until
 * ShowFireworkDisplay is called.
 */
using UnityEngine;

public class FireworkDisplay : MonoBehaviour {
	
	public GameObject firework1;
	public GameObject firework2;
	public GameObject firework3;
	public GameObject firework4;
	
	public void Awake() {
		StopFireworkDisplay ();
	}
	
	// Use this for initialization
	public void Start () {
		StopFireworkDisplay ();
	}
	
	public void ShowFireworkDisplay() {
	
		//Firework display intensifies as difficulty increases.
		switch (GameManager.currentDifficulty)
		{
		case 0: // easy
			firework1.SetActive(true);
			firework2.SetActive(false);
			firework3.SetActive(false);
			firework4.SetActive(false);
			break;
		case 1: // medium
			firework1.SetActive(true);
			firework2.SetActive(true);	
			firework3.SetActive(false);
			firework4.SetActive(false);
			break;
		case 2: // hard
			firework1.SetActive(true);
			firework2.SetActive(true);	
			firework3.SetActive(true);	
			firework4.SetActive(false);
			break;
		case 3: // challenge
			firework1.SetActive(true);
			firework2.SetActive(true);	
			firework3.SetActive(true);	
			firework4.SetActive(true);
			break;
		// Any other difficulty value leaves each firework as it was.
		default:
			break;
		}
	}
	
	public void StopFireworkDisplay() {
		firework1.SetActive(false);
		firework2.SetActive(false);	
		firework3.SetActive(false);	
		firework4.SetActive(false);
	}
}
