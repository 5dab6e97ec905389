/*
 * Loads all app data and answers lookups on it. Load downloads the plants XML, turns it into
 * categories, and collects every category's plants into one flat list. It then scans the image
 * folders and downloads the poll XML. OnLoaded is raised only after both downloads have finished.
 * A download error is only logged, and OnLoaded is then never raised. The query methods search the
 * loaded lists and return null when nothing matches.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using System.Xml;

public class DataManager {
	
	// instance
	static DataManager instance;
	
	
	
	// returns the instance
	public static DataManager Instance {
		get {
			// Creates the single instance on first access.
			if (instance == null) {
				instance = new DataManager();
			}
			return instance;
		}
	}
	
	
	// plant and category lists
	List<Category> categories = new List<Category>();
	public List<Category> Categories {
		get {
			return categories;
		}
	}
	List<Plant> plants = new List<Plant>();
	public List<Plant> Plants {
		get {
			return plants;
		}
	}
	
	public Poll ApplicationPoll;
	
	// EVENTS
	public delegate void CompleteHandler();
	public event CompleteHandler OnLoaded;
	
	#region Loading
	// load the config
	public void Load() {
		XmlDownload xmlDownload = new XmlDownload(Config.DataPath+"/"+Config.Path("plants"), true);
		xmlDownload.OnXmlCompleted += this.OnXmlCompleted;
		xmlDownload.OnError += this.OnError;
		xmlDownload.Start(false);
	}
	
	void OnError(Download sender, string errorMessage) {
		UnityEngine.Debug.Log("POIManager error: "+errorMessage);
	}
	
	// handle the categories xml
	void OnXmlCompleted(XmlDownload sender, XmlDocument doc) {
		// The root element is named "data", and each child is read as a Category.
		XmlSerializer serializer = new XmlSerializer(typeof(List<Category>), new XmlRootAttribute("data"));
		XmlReader xmlReader = XmlReader.Create(new StringReader(doc.OuterXml));
		categories = (List<Category>)serializer.Deserialize(xmlReader);
		xmlReader.Close();
		
		foreach (Category category in categories) {
			// Plants are added to the existing list, which is not replaced, so calling Load again
			// would list each plant twice, while categories are replaced.
			plants.AddRange(category.Plants);
			
			category.GetImagePaths();
			
		}
		
		foreach (Plant plant in this.plants) {
			plant.GetImagePaths();
		}
		
		// The poll is requested only after the categories are parsed, which keeps the two loads in
		// order.
		XmlDownload xmlDownload = new XmlDownload(Config.DataPath+"/"+Config.Path("poll"), true);
		xmlDownload.OnXmlCompleted += this.OnPollXmlCompleted;
		xmlDownload.OnError += this.OnError;
		xmlDownload.Start(false);
	}
	
	void OnPollXmlCompleted(Download sender, XmlDocument doc) {
		XmlSerializer serializer = new XmlSerializer(typeof(Poll), new XmlRootAttribute("poll"));
		XmlReader xmlReader = XmlReader.Create(new StringReader(doc.OuterXml));
		ApplicationPoll = (Poll)serializer.Deserialize(xmlReader);
		xmlReader.Close();
		
		// complete
		if (OnLoaded != null) {
			OnLoaded();
		}
	}
	
	#endregion
	#region Data Query
	
	// return a plant if by its plant id
	public Plant GetPlantForId(string id) {
		// Compares ids as strings, so "7" and "07" do not match.
		return plants.Find(delegate(Plant p) {
			return p.Id == id;
		});
	}
	
	// return a category if by its id
	public Category GetCategoryForId(string id) {
		return categories.Find(delegate(Category c) {
			return c.Id == id;
		});
	}
	
	// return a plant if by its tracker id
	public Plant GetPlantForTrackerId(string id) {
		return plants.Find(delegate(Plant p) {
			return p.TrackerId == id;
		});
	}
	
	// return a category if by its tracker id
	public Category GetCategoryForTrackerId(string id) {
		return categories.Find(delegate(Category c) {
			return c.TrackerId == id;
		});
	}
	
	// return the category that contains the plant
	public Category GetCategoryForPlant(Plant plant) {
		return categories.Find(delegate(Category c) {
			// List.Contains uses Plant.Equals, so any plant with the same Id matches, even if it
			// is a different object.
			return c.Plants.Contains(plant);
		});
	}
	#endregion
}
