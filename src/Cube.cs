/*
 * Passes a mouse release on this cube to its parent piece's cubeClicked.
 */
using UnityEngine;

public class Cube : MonoBehaviour {
	private PlayingPiece p;
	// Use this for initialization
	void Start () {
	
	}
	
	public void setParentPiece(PlayingPiece _p)
	{
		p = _p;
	}
	
	void OnMouseUp()
	{
			p.cubeClicked(this.gameObject);
	}
}
