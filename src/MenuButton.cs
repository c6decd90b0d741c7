using UnityEngine;

[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof(TextMesh))]
public class MenuButton : MonoBehaviour {
	private AudioClip buttonOverSound;
	private AudioClip buttonPressSound;
	protected Color menuColourNormal;
	protected Color menuColourOver;
	protected static bool levelLoaded;
	
	protected TextMesh thisMesh;
	private string menuToLoad = string.Empty;

	
	public virtual void Start () {
		buttonOverSound = GameManager.buttonOverSound;
		buttonPressSound = GameManager.buttonPressSound;
		menuColourNormal = GameManager.menuColourNormal;
		menuColourOver = GameManager.menuColourOver;
		thisMesh = GetComponentInChildren<TextMesh>();
	}
	
	void Update () {
		#if UNITY_ANDROID
		
		if (Application.platform == RuntimePlatform.Android) {
			if (Input.GetKeyDown(KeyCode.Escape)) {
				if (thisMesh.text == "BACK") { 
					OnMouseUp();
				}else if (thisMesh.text == "PLAY"){
					GameManager.savePrefs();
					Application.Quit();
				}
			}
		}
		
		#endif
	}
	
	public virtual void OnMouseEnter(){
		if (levelLoaded) {
			levelLoaded = false;
			return;
		}
		if (thisMesh) {
			thisMesh.color = menuColourOver;
		}
		if (GameManager.soundOn) {
			audio.PlayOneShot(buttonOverSound);
		}
	}
	
	public virtual void OnMouseExit(){
		if (thisMesh) {
			thisMesh.color = menuColourNormal;
		}
	}
	
	public virtual void OnMouseDown(){
		if (thisMesh) {
			thisMesh.color = menuColourOver;
		}
	}
	
	public virtual void OnMouseUp() {
		if (GameManager.soundOn) {
			audio.PlayOneShot(buttonPressSound);
		}
	}

	public void loadLevel(string _menuToLoad) {
		this.menuToLoad = _menuToLoad;
		GameManager.print("Go to " + menuToLoad);
		Invoke("toNewMenu",0.3f); //a little delay to let sound play
	}
	
	private void toNewMenu() {
		levelLoaded = true;
		Application.LoadLevel(menuToLoad);
	}
}
