/*
 * Holds a scroll time value that can be set on the component.
 */
using UnityEngine;

public class HighlightGoldPieces : MonoBehaviour 
{
	public float scrollTime = 15;

	public void Start() 
	{
	}
}
