/*
 * Level-editor floor-plan tile whose boolean state picks its material colour. Pressing a tile
 * flips it and stores the new state in a static shared by all tiles, so dragging over others with
 * the left button paints that same state. Releasing ends the stroke and has the FloorPlan rebuild
 * its edges.
 */
using UnityEngine;

public class Tile : MonoBehaviour {
	private static bool drawOn;
	private bool _state;
	private FloorPlan floorplan;
	public Color colorOn;
	public Color colorOff;
	[HideInInspector] public int id;


	public void setData(int _id, bool _newState, FloorPlan _floorplan){
		id = _id;
		state = _newState;
		floorplan = _floorplan;
	}

	public bool state{
		get { return _state; }
		set { 
			_state = value;
			renderer.material.color = _state ? colorOn : colorOff;
		}
	}

	public void OnMouseDown(){
		if (GameManager.editorOn){
			GameManager.isTiling = true;
			state = !state;
			drawOn = state;
		}
	}

	public void OnMouseEnter(){
		if (GameManager.editorOn && Input.GetMouseButton(0) && GameManager.isTiling){
			state = drawOn;
		}
	}

	public void OnMouseUp(){
		if (GameManager.editorOn && GameManager.isTiling){
			GameManager.isTiling = false;
			floorplan.buildEdges();
		}
	}

}
