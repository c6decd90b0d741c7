using UnityEngine;

public class StartGame : MonoBehaviour {
	public AudioClip menuMusic;
	public AudioClip gameMusic;
	public AudioClip buttonOverSound;
	public AudioClip buttonPressSound;
	public AudioClip pickupSound;
	public AudioClip putdownSound;
	public AudioClip whooshSound;
	
	public GameObject FallingCubeContainer;
	
	public Color menuColourNormal;
	public Color menuColourOver;
	public Color menuColourLocked;
	
	public bool editorOn = false;
	public bool debugOn = false;
	public bool clearStarsAndFirstRun = false;	

	/// <summary>
	/// Boot scene: hands inspector settings to the static game manager, saves, then goes straight
	/// to the start menu.
	/// </summary>
	private void Start() {
		// Toggles are set first so they are in place before the save below.
		GameManager.setToggles(editorOn, debugOn, clearStarsAndFirstRun);
		GameManager.setSounds(menuMusic, gameMusic, buttonOverSound, buttonPressSound, whooshSound, pickupSound, putdownSound);
		GameManager.setColours(menuColourNormal, menuColourOver, menuColourLocked);
		GameManager.FallingCubeContainer = FallingCubeContainer;
		GameManager.savePrefs();
		Application.LoadLevel("startMenu");
	}
}
