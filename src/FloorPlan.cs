/*
 * Builds a grid of tile objects under a root object that has separate containers for tiles and
 * edge walls. It loads and saves which tiles are on as XML and walls the on tiles with one stacked
 * edge per layer. fromXML, fromXMLForEditing or create must run first, because their call to init
 * makes the containers every other method reads. Each tile's Tile component holds the on state
 * that getTileList, buildEdges, getCubeList and toXML read. The root is then shifted by the
 * negated centre so the plan sits around the origin.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class FloorPlan : ScriptableObject
{
	private GameObject floorplan;
	private GameObject edges;
	private GameObject tiles;
    private int gridSize;
	private int numLayers;

	private GameObject edgePrefab;

	public FloorPlan()
	{
		// gridSize is copied once here, so later changes to GameManager.gridSize do not affect an
		// existing plan.
		gridSize = GameManager.gridSize;
	}

	public void fromXML(XmlNode floorplanContent, GameObject tilePrefab, GameObject edgePrefab)
	{
		init (edgePrefab);

        int.TryParse(floorplanContent.Attributes["layers"].Value, out numLayers);
        // Layers stay in 1 to 6; a value that fails to parse leaves 0, which clamps to 1.
        numLayers = (int)Mathf.Clamp(numLayers, 1f, 6f);

        foreach (XmlNode square in floorplanContent)
		{
            int x = 0;
            int.TryParse(square.Attributes["x"].Value, out x);
            
            int y = 0;
            int.TryParse(square.Attributes["y"].Value, out y);
            
            int z = 0;
            int.TryParse(square.Attributes["z"].Value, out z);

            GameObject tile = addTile(new Vector3(x, y, z), tilePrefab);
			
			Tile tileScript = tile.GetComponentInChildren<Tile>();
			if (tileScript != null)
			{
				tileScript.setData(0, true, this);
			}
		}

		floorplan.transform.position = -getCentre ();
		buildEdges ();
	}
	
	public void fromXMLForEditing(XmlNode floorplanContent, GameObject tilePrefab, GameObject edgePrefab)
	{
		init (edgePrefab);

        int.TryParse(floorplanContent.Attributes["layers"].Value, out numLayers);
        numLayers = (int)Mathf.Clamp(numLayers, 1f, 6f);
		
		// Saved squares are matched one at a time in document order, so they must follow the
		// loops' order, row by row in z then x with y 0, e.g. (1,0,0) before (0,0,1). A square out
		// of that order is never matched and holds back every square after it.
		XmlNode square = floorplanContent.FirstChild;

        int x = 0;
        int y = 0;
        int z = 0;

        Vector3 existingSquare = Vector3.zero;

        // With no saved squares no tile is marked on.
        if (square != null)
        {
            int.TryParse(square.Attributes["x"].Value, out x);
            int.TryParse(square.Attributes["y"].Value, out y);
            int.TryParse(square.Attributes["z"].Value, out z);
            existingSquare = new Vector3(x, y, z);
        }

		for(int row = 0; row < gridSize; row++)
		{
			for(int column = 0; column < gridSize; column++)
			{
				int num = row*gridSize + column;
				
				Vector3 v = new Vector3(column, 0, row);
				GameObject tile = addTile(v, tilePrefab);
				
				Tile tileScript = tile.GetComponentInChildren<Tile>();
				if (tileScript != null)
				{
					tileScript.setData(num, square != null && existingSquare == v, this);
					if (existingSquare == v && square != null && square.NextSibling != null)
					{
						square = square.NextSibling;

                        int.TryParse(square.Attributes["x"].Value, out x);
                        int.TryParse(square.Attributes["y"].Value, out y);
                        int.TryParse(square.Attributes["z"].Value, out z);
                        existingSquare = new Vector3(x, y, z);
					}
				}
			}
		}
		
		floorplan.transform.position = -getCentre ();
		buildEdges ();
	}

	public XmlElement toXML(XmlDocument xml)
	{
		XmlElement xmlFloorplan = xml.CreateElement("floorplan");
        // x and z are written with float ToString, so column 2 becomes "2", which the loaders'
        // int.TryParse reads back; tiles come out in child order, the row-major order
        // fromXMLForEditing expects for grids built by create or fromXMLForEditing.
        xmlFloorplan.SetAttribute("layers", numLayers.ToString());
		
        List<Vector3> tileList = getTileList();

        foreach (Vector3 pos in tileList)
        {
            XmlElement xmlSquare = xml.CreateElement("square");
            xmlSquare.SetAttribute("x", pos.x.ToString());
            xmlSquare.SetAttribute("y", pos.y.ToString());
            xmlSquare.SetAttribute("z", pos.z.ToString());
            xmlFloorplan.AppendChild(xmlSquare);
        }
        
        return xmlFloorplan;
	}

	public void create(GameObject tilePrefab, GameObject edgePrefab, int _numLayers = 1)
	{
		init (edgePrefab);

		numLayers = _numLayers;

		for (int row = 0; row < gridSize; row++)
		{
			for (int column = 0; column < gridSize; column++)
			{
				int num = row*gridSize + column;
				
				GameObject tile = addTile(new Vector3(column, 0, row), tilePrefab);
				
				Tile tileScript = tile.GetComponentInChildren<Tile>();
				if (tileScript != null)
				{
					tileScript.setData(num, false, this);
				}
			}
		}

		// Unlike the loaders, no edges are built here and the layer count is not clamped.
		floorplan.transform.position = -getCentre ();
	}
	
	private void init(GameObject _edgePrefab)
	{
		// Any previous plan is removed first, so calling a loader again replaces the scene objects
		// rather than adding to them.
		Destroy(edges);
		Destroy(tiles);
		Destroy(floorplan);
		
		floorplan = new GameObject();
		floorplan.name = "floorplan";
		floorplan.transform.position = new Vector3(0f, 0.625f, 0f);
		
		tiles = new GameObject();
		tiles.name = "tiles";
		tiles.transform.parent = floorplan.transform;
		
		edges = new GameObject();
		edges.name = "edges";
		edges.transform.parent = floorplan.transform;

		edgePrefab = _edgePrefab;
	}
	
	private void OnDestroy()
	{
		Destroy(edges);
		Destroy(tiles);
		Destroy(floorplan);
	}
	
	private GameObject addTile(Vector3 pos, GameObject tilePrefab)
	{
		// Index is z*gridSize + x, e.g. (3,0,2) with gridSize 12 gives 27; tiles are placed while
		// the root sits at x and z 0, so their local x and z equal column and row.
		int num = (int)(pos.z * gridSize + pos.x);
		
		GameObject tile = (GameObject)Instantiate(tilePrefab, pos, Quaternion.identity);
		tile.name = "tile_" + num;
		tile.transform.parent = tiles.transform;
		return tile;
	}
	
	public void buildEdges()
	{
		Destroy(edges);
		edges = new GameObject();
		edges.name = "edges";
		edges.transform.parent = floorplan.transform;
		
		List<Vector3> tileList = getTileList();
		
		Vector3 xUp = Vector3.right;
		Vector3 zUp = Vector3.forward;
		
		// A wall goes on each side with no on neighbour or at the grid border: 270 for the -x
		// side, 90 for +x, 180 for -z, 0 for +z. A lone tile gets 4 walls, each numLayers high.
		foreach (Vector3 tile in tileList)
		{
			if (tile.x==0 || !tileList.Contains(tile-xUp))
				addEdge(tile, 270);
			if (tile.x == gridSize-1 || !tileList.Contains(tile+xUp))
				addEdge(tile, 90);
			if (tile.z==0 || !tileList.Contains(tile-zUp))
				addEdge(tile, 180);
			if (tile.z == gridSize-1 || !tileList.Contains(tile+zUp))
				addEdge(tile, 0);
		}

		// The container follows the root, and hiding lifts it 100 units instead of disabling it;
		// toggleEdges applies the same rule.
		edges.transform.position = getPos();
		if (!GameManager.showEdges)
		{
			edges.transform.position += new Vector3(0, 100, 0);
		}
	}
	
	private void addEdge(Vector3 pos, int yRot)
	{
		Quaternion q = Quaternion.Euler(new Vector3(0, yRot, 0));
		
		for (int layer=0; layer<numLayers; layer++)
		{
			int num = (int)(pos.z * gridSize + pos.x);

			GameObject edge = (GameObject)Instantiate(edgePrefab, pos, q);
			edge.name = "edge_" + layer + "_" + num + "_" + yRot;
			edge.transform.parent = edges.transform;
        
			pos += Vector3.up;
		}
	}
	
	public List<Vector3> getTileList()
	{
        List<Vector3> tilePositions = new List<Vector3>();

        foreach (Transform square in tiles.transform)
		{
			Tile tile = square.gameObject.GetComponentInChildren<Tile>();
			
			// Only tiles whose state is on are returned, as local positions.
			if (tile != null && tile.state == true)
			{
                tilePositions.Add(square.transform.localPosition);
			}
		}
		
		return tilePositions;
	}

    public List<Vector3> getCubeList()
    {
        List<Vector3> cubePositions = getTileList();

        // The count is taken first so appended entries are not expanded again; 3 tiles with 3
        // layers give 3 + 3*2 = 9 positions.
        int num = cubePositions.Count;

        for (int i=0; i<num; i++)
        {
            for (int j=1; j<numLayers; j++)
            {
                Vector3 v = cubePositions[i];
                cubePositions.Add(new Vector3(v.x, j, v.z));
            }
        }

        return cubePositions;
    }

    public Vector3 getPos()
	{
		return floorplan.transform.position;
	}

	public void toggleEdges()
	{
		GameManager.showEdges = !GameManager.showEdges;
		edges.transform.position = getPos();
		if (!GameManager.showEdges)
		{
			edges.transform.position += new Vector3(0, 100, 0);
		}
	}

	public Vector3 getCentre()
	{
		// All tiles count, on or off; with no tiles the start values give (6, 0.01, 6) for
		// gridSize 12, and tiles at x 2 to 5 give x 3.5.
		float xMin = gridSize;
		float xMax = 0;
		float zMin = gridSize;
		float zMax = 0;
		
		foreach (Transform square in tiles.transform)
		{
			xMin = Mathf.Min(xMin, square.transform.localPosition.x);
			zMin = Mathf.Min(zMin, square.transform.localPosition.z);
			xMax = Mathf.Max(xMax, square.transform.localPosition.x);
			zMax = Mathf.Max(zMax, square.transform.localPosition.z);
		}
		
		return new Vector3 (xMin + (xMax - xMin)/2.0f, 0.01f, zMin + (zMax - zMin)/2.0f);
	}
	
	public Vector3 getSize()
	{
		// The bounds start as a point at the origin, so it is always inside; +1 adds one tile
		// width, e.g. centres from -5.5 to 5.5 give 12.
		Bounds bounds = new Bounds(Vector3.zero, Vector3.zero);
		
		foreach (Transform square in tiles.transform)
		{
			bounds.Encapsulate( square.gameObject.renderer.bounds.center);
		}
		
		return new Vector3(bounds.size.x + 1, 0, bounds.size.z + 1);
	}
	
	public float getRadius()
	{
		Vector3 size = getSize();
		// Never below 6.6; a 12-wide plan gives 13.2.
		return 1.1f * Mathf.Max(6, Mathf.Max(size.x, size.z));
	}

	public void setLayers(int _numLayers)
	{
		// No clamping here, unlike the loaders; edges are rebuilt to the new height.
		numLayers = _numLayers;
		buildEdges ();
	}

	public int getLayers()
	{
		return numLayers;
	}
}
