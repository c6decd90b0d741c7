/*
 * On start, tweens its object linearly to the given Y over scrollTime seconds, restarting the pass
 * each time it ends.
 */
using UnityEngine;

public class CreditsScroller : MonoBehaviour {
	public float scrollTime = 15;
	public float verticalScrollAmount = 31.8f;
	
	void Start () {
		LeanTween.moveY(gameObject, verticalScrollAmount, scrollTime).setEase(LeanTweenType.linear).setLoopClamp();
	}
}
