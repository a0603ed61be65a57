/*
 * Starts a download when the component starts, waits three more seconds, and writes the trimmed
 * response to a fixed local file. parseJSON then reads that same file back and logs the Deal,
 * Vendor and Details of each entry in its movies list, so it works only after the write has
 * finished.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;
public class GetNewDeals : MonoBehaviour {
	string dealsJson;
	IEnumerator DownloadDeals() {			
        WWW w = new WWW("http://api.rottentomatoes.com/api/public/v1.0/movies.json?apikey=YOUR_API_KEY&q=terminator");		
		yield return w;
		print ("Waiting for sphere definitions\n");
		yield return new WaitForSeconds(3);
		print ("Received sphere definitions\n");
		Logger.Log(w.text.Trim());
		
		File.WriteAllText("/Users/devuser/DalriZa/dealsJson.txt", w.text.Trim());
		
		parseJSON();
	}
	
	void Start () {			
		print ("Started sphere import...\n");
		StartCoroutine(DownloadDeals());
	}
	
	private void parseJSON() {
		dealsJson = File.ReadAllText("/Users/devuser/DalriZa/dealsJson.txt");
		Logger.Log(dealsJson.Trim());
		var dict = (IDictionary)MiniJSON.jsonDecode(dealsJson);

		var movies = (IList)dict["movies"];
		
		foreach (IDictionary movie in movies) {
			Logger.Log(string.Format("tweet: {0} : {1} : {2}", movie["Deal"], movie["Vendor"], movie["Details"]));
		}
	}
	
	void Update () {
		
	}
}
