/*
 * Keeps one lazily created FileManager game object and reads text and XML files under
 * Application.dataPath. initialize must run before any read, because every path is built from the
 * path field it sets. parseXMLFile instantiates a copy of the given prefab at height 0 for each
 * child of every floorplan element, placed by its x and z attributes.
 */
using UnityEngine;
using System;
using System.IO;
using System.Xml;

public class FileManager : MonoBehaviour 
{	
	// the static instance, which insures single object across all scenes
	private static FileManager instance;
		
	// operating system specific path to executable
	private string path;
		
	public static FileManager Instance
	{
		get
		{
			if (instance == null) 
			{
				print ("Initialize FileManager");
				// The component is built on first access, and later calls return it until
				// OnApplicationQuit clears the reference.
				instance = new GameObject("FileManager").AddComponent<FileManager>();
			}
			return instance;
		}
	}
		
	public void OnApplicationQuit()
	{
		print("File manager destroyed. Kazam!");
		instance = null;
	}
		
	public void initialize()
	{
		print("File manager initialized.");
		path = Application.dataPath;
		print("Path: " + path);
	}
		
	private void createDirectory(string directory)
	{
		if (Directory.Exists(path+"/"+directory))
		{
			print("Directory '"+directory+"' already exists.");
			return;
		}		
		print ("Creating directory: "+directory);
		Directory.CreateDirectory(path+"/"+directory);
	}
		
	public string readFile(string filename)
	{
		print ("Reading "+path+"/"+filename);
		if (File.Exists(path+"/"+filename))
		{
			return File.ReadAllText(path+"/"+filename);
		}
		print ("The file "+path+"/"+filename+" does not exist");
		// Callers get null, not an exception, when the file is absent.
		return null;
	}
	
	public bool parseXMLFile(string directory, string filename, GameObject sq) {
		print ("Reading XML File from "+path+"/"+directory+"/"+filename);
		XmlDocument doc = new XmlDocument();
		// With no resolver, external resources referenced by the XML are not fetched while
		// loading.
		doc.XmlResolver = null;

		if(!File.Exists(path+"/"+directory+"/"+filename)) {
			print ("parseXMLFile: file not found : " + path+"/"+directory+"/"+filename);
			return false;
		}
		
		doc.Load (path+"/"+directory+"/"+filename);

		XmlNodeList elemList = doc.GetElementsByTagName("floorplan");
		for (int i=0; i < elemList.Count; i++) {
		
			XmlNodeList levelsNodes = elemList[i].ChildNodes;
			foreach(XmlNode layer in levelsNodes) { //Loop through each level

				int x, z;
				
				// TryParse leaves x or z at 0 when the attribute text is not an integer.
				Int32.TryParse(layer.Attributes["x"].Value, out x);
				Int32.TryParse(layer.Attributes["z"].Value, out z);
				UnityEngine.Object.Instantiate(sq, new Vector3(x, 0, z), Quaternion.identity);
					
					print ("Square x:" + x + " z:" + z);
				}
			}
		return true;
	}
}
