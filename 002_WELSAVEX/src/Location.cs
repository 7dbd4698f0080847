using System;
using System.Windows;
using System.Collections; 
  

namespace WELSAVEX
{  
	//private multilevel for location
	public class Location{
		/// <summary>
		/// Countries are trimmed before they are used as keys. Each country maps to a list, which
		/// stays empty here.
		/// </summary>
		Hashtable countryCityHash = new Hashtable();
		ArrayList dataIndex = new ArrayList();
		Hashtable dataHash = new Hashtable();
		
		public Location(){
		}
		
		public void addLocation(string pCountry, string pCity, string pLocationID){
			string country = pCountry.Trim();
			string city = pCity.Trim();
			string locationId = pLocationID.Trim();
			if(!countryCityHash.ContainsKey(country)){
				countryCityHash.Add(country, new ArrayList());
			}

		}

		/// <summary>
		/// Always returns an empty string.
		/// </summary>
		public string getLocationID(string pCountry, string pCity){
			return "";
		}

		/// <summary>
		/// These lookups return fixed values: an empty string and 0.
		/// </summary>
		public string getNextCity(){
			return "";
		}
		
		public int getCityCount(string pCountry){
			return 0;	
		}
	}    
}
