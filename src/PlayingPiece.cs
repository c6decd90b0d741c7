/*
 * A puzzle piece made of unit cubes on a grid, together with a flat shadow of tiles beneath it.
 * The piece is a hierarchy of piece, then rotY, then cubes holding the cube instances; the shadow
 * mirrors it as shadow, then rotY, then tiles. The piece is filled by fromXML (or init followed by
 * addCube calls), and cubeList records each cube's local grid position so toXML can write it back.
 * buildShadow reads cubeList, so it must run after the cubes exist. Rotation turns both rotY
 * objects together so the shadow keeps matching the cubes.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml; 

public class PlayingPiece : ScriptableObject {
	// Status
	
	public bool isHinted;
	public StartLevel sl;
	/// <summary>
	/// Only added during play; hint destroys it so a hinted piece can no longer be dragged.
	/// </summary>
	DragPiece dragPiece;
	public int hintOrder;
	
	/// <summary>
	/// Records whether the piece is currently bright or dimmed, so cubes added later get the
	/// matching colour.
	/// </summary>
	bool colChoice = true;
	
	// Rotation
	public float lowestY = 100;
	
	// Elements
	
	[HideInInspector] public GameObject piece;
	GameObject shadowPrefab, shadowRotY, rotY, cubes, shadow, shadowTiles;
	
	int gridSize;
	Color col, dimCol;
	
	float angleX, angleY, angleZ;
	
	List<Vector3> cubeList, shadowList;
	public Vector3 ringPos;
	
	
	public PlayingPiece() { 
		// The grid size is read once here and used for cube naming, neighbour bounds and centre
		// limits.
		gridSize = GameManager.gridSize;
	}
		
	public void fromXML(XmlNode pieceContent, GameObject cubePrefab, GameObject shadowPrefab, Color col, int index) {
		// This local shadows the field and is passed on to init, which stores it. A missing
		// attribute leaves it at 0.
		int hintOrder = 0;
		
		XmlAttribute a = pieceContent.Attributes["hintorder"];
		if (a != null) int.TryParse(a.Value, out hintOrder);
		
		init(index, col, shadowPrefab, hintOrder); // init playing piece
		
		// create cubes
		foreach (XmlNode cubeContent in pieceContent) {  
			int x, y, z;
			// Every cube node must carry x, y and z; a value that fails to parse becomes 0.
			int.TryParse(cubeContent.Attributes["x"].Value, out x);
			int.TryParse(cubeContent.Attributes["y"].Value, out y);
			int.TryParse(cubeContent.Attributes["z"].Value, out z);
			
			Vector3 pos = new Vector3 (x, y, z);
		
			addCube(cubePrefab, pos);
		}
	}
	
	public void setOffset(Vector3 pos) {
		piece.transform.position = pos; 
		ringPos = pos; 
	}


	public XmlElement toXML(XmlDocument xml) {
		XmlElement xmlPiece = xml.CreateElement("piece"); // top-level element
		xmlPiece.SetAttribute("hintorder", hintOrder.ToString());
		
		foreach (Vector3 pos in cubeList) { // create child nodes and attributes
			XmlElement xmlCube = xml.CreateElement("cube");
			xmlCube.SetAttribute("x", pos.x.ToString());
			xmlCube.SetAttribute("y", pos.y.ToString());
			xmlCube.SetAttribute("z", pos.z.ToString());
			xmlPiece.AppendChild(xmlCube);
		}
		
		return xmlPiece;
	}
	
	/// <summary>
	/// When the editor is off, sl must already be set through setParentBuilder, because DragPiece
	/// is given sl.fp.
	/// </summary>
	public void init(int index, Color _col, GameObject _shadowPrefab, int _hintOrder) {
		// Any earlier hierarchy is torn down first, so init can be called again on the same
		// object.
		clear();
		piece = new GameObject();
		piece.name = "piece_" +index;
		name = "piece_" +index;
		rotY = new GameObject();
		cubes = new GameObject();
		rotY.name = "rotY";
		cubes.name = "cubes";
		
		rotY.transform.parent = piece.transform;
		cubes.transform.parent = rotY.transform;
		
		shadowPrefab = _shadowPrefab;
		
		if (!GameManager.editorOn) {
			dragPiece = piece.AddComponent<DragPiece>();
			dragPiece.setVars(sl.fp, this);
		
			piece.AddComponent<Rigidbody>();
			// Kinematic, so physics does not move the piece; only code and tweens do.
			piece.rigidbody.isKinematic = true;
		}
		
		col = _col;
		
		Vector3 hsv = rgbToHsv(col);
		// Keeps the hue, quarters the saturation and scales brightness by 0.8. Pure red (H 0, S 1,
		// V 1) becomes (0, 0.25, 0.8), which gives the colour (0.8, 0.6, 0.6).
		dimCol = hsvToRgb(new Vector3(hsv.x, hsv.y * 0.25f, hsv.z * 0.8f));
		
		hintOrder = _hintOrder;
		
		cubeList = new List<Vector3>();
	}
	
	// called automatically when destroying this object
	void OnDestroy() { 
		clear();
	}
	
	public void rotate(float angle, bool animate = true) {
		if (isHinted) return;
		
		if (animate) {
			// Duration scales with the angle: 90 degrees takes 0.25 s and 180 degrees takes 0.5 s.
			float time = 0.25f * (angle/90);
			// The pivot is passed as an offset from the piece position.
			Vector3 rotPoint = getCentre(true) - getPos();
			LeanTween.rotateAround(rotY, Vector3.up, angle, time).setPoint(rotPoint);
			LeanTween.rotateAround(shadowRotY, Vector3.up, angle, time).setPoint(rotPoint);
		}
		else {
			rotY.transform.RotateAround(getCentre(true), Vector3.up, angle);	
			shadowRotY.transform.RotateAround(getCentre(true), Vector3.up, angle);	
		}
	}

public void clear() {
	// A piece that is already cleared is skipped, so calling clear twice is harmless.
	if (piece == null) return;

	foreach (Transform child in piece.transform) { 
		Destroy(child.gameObject); 			
	}
	
	Destroy(piece.gameObject);
	piece = null;
	Destroy(shadow);
	
	cubeList.Clear();
}

public void buildShadow() {
	Destroy(shadow);
	shadow = new GameObject();
	shadow.name = "shadow";
	shadowRotY = new GameObject();
	shadowRotY.name = "rotY";
	shadowTiles = new GameObject();
	shadowTiles.name = "tiles";
	shadowList = new List<Vector3>();
	
	shadowRotY.transform.parent = shadow.transform;
	shadowTiles.transform.parent = shadowRotY.transform;
	
	List<Vector3> cubes = getCubeList();
	foreach (Vector3 pos in cubes) {
		// Tiles sit at y -0.5 whatever the cube height, so cubes stacked in one column share a
		// single tile.
		addShadow(new Vector3(pos.x, -0.5f, pos.z), Quaternion.Euler(90f, 0, 0)); 
	}
	
	setHeight();
	
	// The shadow starts hidden until showShadow is called.
	hideShadow();
}
	
void addShadow(Vector3 pos, Quaternion angle) {
	// Stops a column of stacked cubes from creating duplicate tiles.
	if (shadowList.Contains(pos)) return;
	
	// Flattens the grid position into one number. With gridSize 5, (1, 2, 3) gives 1 + 3·5 + 2·25
	// = 66.
	int shadowNum = (int)(pos.x + pos.z*gridSize + pos.y*gridSize*gridSize);
	
	GameObject shadowTile = (GameObject)Instantiate(shadowPrefab, pos, angle);			
	shadowTile.name = "shadow" + shadowNum;
	shadowTile.transform.parent = shadowTiles.transform;
	
	shadowList.Add(pos);
}

public void showShadow() {
	shadow.SetActive(true);
}

public void hideShadow() {
	shadow.SetActive(false);
}

public void snapShadow(Vector3 pos) {
	// Only x and z follow the given position; tile heights come from setShadowHeight.
	shadow.transform.position = new Vector3(pos.x, 0, pos.z); 
}

public void setShadowHeight() {
	foreach (Transform tile in shadowTiles.transform) {
		float newHeight = sl.getShadowHeight(this, tile.position);
		tile.position = new Vector3(tile.position.x, newHeight, tile.position.z);
	}			
}
		
public void addCube(GameObject cubePrefab, Vector3 pos) {
	int cubeNum = (int)(pos.x + pos.z*gridSize + pos.y*gridSize*gridSize);

	GameObject cubeTile = (GameObject)Instantiate(cubePrefab, pos, Quaternion.identity);			
	cubeTile.name = "cube_" + cubeNum;
	cubeTile.renderer.material.color = colChoice ? col : dimCol;	
	cubeTile.transform.parent = cubes.transform; 
	
	cubeTile.GetComponent<Cube>().setParentPiece(this);
	
	// The tile is always created, but its position is recorded only once.
	if (!cubeList.Contains(pos)) cubeList.Add(pos); // added for editor
	 
	lowestY = Mathf.Min(lowestY, pos.y);
}

void setHeight() {
	// This sets a world position, so a piece whose lowest cube is at y 2 is moved down by 2 and
	// that cube rests at 0.
	cubes.transform.position = new Vector3(0, -lowestY, 0); 
}

public void hint(Vector3 pos) {
	// Clears any drag or rotation offsets before the piece is tweened to its hint spot over 0.5 s.
	cubes.transform.localPosition = Vector3.zero;
	rotY.transform.localEulerAngles = Vector3.zero;
	rotY.transform.localPosition = Vector3.zero;
	
	Destroy(dragPiece);
	
	setColor (Color.grey);
	// From now on rotate does nothing.
	isHinted = true;
	
	LeanTween.move(piece, pos, 0.5f);

}

public void reset() {
	cubes.transform.localPosition = Vector3.zero;
	rotY.transform.localEulerAngles = Vector3.zero;
	rotY.transform.localPosition = Vector3.zero;
}

// editor stuffs
public void addExistingCube(GameObject oldCube, Vector3 localPos) {
	oldCube.transform.parent = cubes.transform;
	// The position is read back after reparenting, and that stored local value becomes the
	// cubeList key.
	oldCube.transform.localPosition = localPos;	
	oldCube.renderer.material.color = colChoice ? col : dimCol;	
	oldCube.GetComponent<Cube>().setParentPiece(this);
	
	Vector3 pos = oldCube.transform.localPosition;
	if (!cubeList.Contains(pos)) cubeList.Add(pos);
}
	
public void removeCube(GameObject oldCube) {
	Vector3 pos = oldCube.transform.localPosition;
	// An unknown cube is only logged; the cube is still detached from the piece.
	if (!cubeList.Contains(pos)) Debug.LogError("cube not found");
		
	cubeList.Remove(pos);
	oldCube.transform.parent = null;
}	

public void setParentBuilder(StartLevel _sl) {
	sl = _sl;
}

public void cubeClicked(GameObject cube) { // editor stff
	if (GameManager.editorOn) sl.moveCube(cube, this); 
}
		
// position info -------------------------------------------------

public List<Vector3> getCubeList(bool absolute = false) {
	// Absolute positions are world positions taken from the cube transforms. Otherwise the stored
	// list itself is returned, so changes to it alter the piece.
	if (absolute) {
		List<Vector3> cubeListAbs = new List<Vector3>();

		foreach (Transform cube in cubes.transform) {
			cubeListAbs.Add(cube.position);
		}	

		return cubeListAbs;
	}

	else {
		return cubeList;
	}
}

List<Vector3> getShadowList(bool absolute = false) {
	if (absolute) {
		List<Vector3> shadowListAbs = new List<Vector3>();

		foreach (Transform shadowTile in shadowTiles.transform) {
			shadowListAbs.Add(shadowTile.position);
		}
		
		return shadowListAbs;
	}

	else {
		return shadowList;
	}
}

public List<Vector3> getPossibleCubes(List<Vector3> cells) { // list of free positions for all cubes in this piece
	List<Vector3> freeList = new List<Vector3>();
	List<Vector3> pieceCubes = getCubeList(); 
	
	Vector3 unitX = Vector3.right, unitY = Vector3.up, unitZ = Vector3.forward;
	
	foreach (Vector3 pos in pieceCubes) { 
		// Collects each neighbour on the six sides that appears in cells. x and z are bounded by
		// the grid but y is not. A cell next to two cubes is added twice.
		if (pos.x != 0 && cells.Contains(pos-unitX)) freeList.Add(pos-unitX); 
		if (pos.x != gridSize-1 && cells.Contains(pos+unitX)) freeList.Add(pos+unitX);
		if (pos.z != 0 && cells.Contains(pos-unitZ)) freeList.Add(pos-unitZ); 
		if (pos.z != gridSize-1 && cells.Contains(pos+unitZ)) freeList.Add(pos+unitZ);
		
		if (cells.Contains(pos-unitY)) freeList.Add(pos-unitY);
		if (cells.Contains(pos+unitY)) freeList.Add(pos+unitY);
	}
	
	return freeList;
}

public Vector3 getCentre(bool pivot = false) { // gets centre of piece for setting rotation pivot
	float minX = gridSize, maxX = 0, minY = gridSize, maxY = 0, minZ = gridSize, maxZ = 0;
	
	List<Vector3> cubes = getCubeList();
	foreach (Vector3 pos in cubes) {
		minX = Mathf.Min(minX, pos.x); minY = Mathf.Min(minY, pos.y); minZ = Mathf.Min(minZ, pos.z);
		maxX = Mathf.Max(maxX, pos.x); maxY = Mathf.Max(maxY, pos.y); maxZ = Mathf.Max(maxZ, pos.z);
	}	
	
	// Half the extent on each axis. Cubes from x 0 to 2 give x = 1.
	float x = (maxX-minX)/2;
	float y = (maxY-minY)/2;
	float z = (maxZ-minZ)/2;

	if (pivot) { // offset by half a unit if z/x centre && x/z centre
		// If one half-extent is whole and the other half-integer, the smaller one is raised by
		// 0.5. For x = 1 and z = 0.5, z becomes 1.
		float xMod = x % 1; 
		float zMod = z % 1;
		
		if (xMod != zMod) {
			if (z < x) z += 0.5f;
			else x += 0.5f;
		}
	}
	
	// The result is the world position of the centre of the bounding box: the piece position plus
	// the minimum corner plus half the extent.
	return piece.transform.position + new Vector3(minX + x, minY + y, minZ + z);
}	

public Vector3 getPos() {
	return piece.transform.position;
}

public bool canPlace(FloorPlan fp) {
	List<Vector3> planTiles = fp.getTileList();
	List<Vector3> pieceTiles = getShadowList(true);
	
	Vector3 planCentre = fp.getCentre();
	
	foreach (Vector3 shadowTile in pieceTiles) {
		// Each shadow tile is shifted by the plan centre and rounded to whole cells at y 0.
		Vector3 worldPos = new Vector3(Mathf.RoundToInt(shadowTile.x + planCentre.x), 0, Mathf.RoundToInt(shadowTile.z + planCentre.z));
		
		// One overlapping tile is enough to allow placement.
		if (planTiles.Contains(worldPos))  return true;
	}
	
	return false;
}

public void brightenColour() {
	setColor(col);
	colChoice = true;
}

public void dimColour() {
	setColor(dimCol);
	colChoice = false;
}

public void setColor(Color _col) {
	foreach (Transform cube in cubes.transform) {
		cube.gameObject.renderer.material.color = _col;
	}
}

public void setMaterial(Material _mat) {
	foreach (Transform cube in cubes.transform) {
		cube.gameObject.renderer.material = _mat;
	}
}

Vector3 rgbToHsv(Color col) {
	// Scaled to 0–255, and the result is returned as hue in degrees (0–360), saturation from 0 to
	// 1 and value from 0 to 1.
	float R = col.r * 255, G = col.g * 255, B = col.b * 255;

	float H, S, V, min, max, diff;

	min = Mathf.Min(R, Mathf.Min(G, B));
	max = Mathf.Max(R, Mathf.Max(G, B));

	V = max / 255.0f;
	diff = max - min;

	if(max != 0.0f) {
		S = diff / max;
	}
	
	else {
		S = 0.0f;
		// For black the hue is undefined, so H is returned as -1 with S 0.
		H = -1.0f;
		return new Vector3(H, S, V);
	}

	if(R == max) {
		H = (G - B) / diff;	
	}
	
	else if(G == max) {
		H = 2 + (B - R) / diff;
	}
	
	else {
		H = 4 + (R - G) / diff;
	}

	H *= 60.0f;

	// The red sector can give a negative hue, for example magenta; adding 360 wraps it into range.
	if(H < 0) H += 360;
	
	return new Vector3(H, S, V);
}

Color hsvToRgb(Vector3 hsv) {
	float H = hsv.x;
	float S = hsv.y;
	float V = hsv.z;

	// With no saturation the result is grey at brightness V, whatever the hue.
	if (S == 0.0f) {
		return new Color(V, V, V);
	}

	// standard conversion
	H /= 60.0f;	// sector 0 to 5
	int i = (int)Mathf.Floor(H);
	float f = H - i;
	float p = V * ( 1 - S );
	float q = V * ( 1 - S * f );
	float t = V * ( 1 - S * ( 1 - f ) );
	
	switch (i) {
		case 0: return new Color(V, t, p);
		case 1: return new Color(q, V, p);
		case 2: return new Color(p, V, t);
		case 3: return new Color(p, q, V);
		case 4: return new Color(t, p, V);
		// Covers sector 5, the span from magenta back to red.
		default: return new Color(V, p, q);
	}
}
}
