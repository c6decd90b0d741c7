/*
 * Plays the logo's wave animation whenever the pointer enters its collider.
 */
using UnityEngine;

public class StartLogoButton : MonoBehaviour {
	
	public void OnMouseEnter() {
		Animation waveAnim = GetComponentInChildren<Animation>();
		if (waveAnim != null) {
			waveAnim.Play("mainMenu_logo_wave");
		}
	}
}
