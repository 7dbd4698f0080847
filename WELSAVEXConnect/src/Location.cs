using System;
using System.Windows;
using System.Collections; 
  

namespace WELSAVEX
{  
	//private multilevel for location
	public class Location{
		/// <summary>
		/// Names are trimmed before they are used as keys. Each country maps to the list of its
		/// cities; dataHash maps "|country||city|" to the location id, its keys in order in dataIndex.
		/// </summary>
		Hashtable countryCityHash = new Hashtable();
		ArrayList dataIndex = new ArrayList();
		Hashtable dataHash = new Hashtable();
		int nextCityIndex = 0;
		
		public Location(){
		}
		
		public void addLocation(string pCountry, string pCity, string pLocationID){
			string country = pCountry.Trim();
			string city = pCity.Trim();
			string locationId = pLocationID.Trim();
			if(!countryCityHash.ContainsKey(country)){
				countryCityHash.Add(country, new ArrayList());
			}
			string key = "|" + country + "||" + city + "|";
			((ArrayList)countryCityHash[country]).Add(city);
			dataIndex.Add(key);
			dataHash.Add(key, locationId);
		}

		/// <summary>
		/// Returns "" for a country and city never added.
		/// </summary>
		public string getLocationID(string pCountry, string pCity){
			string key = "|" + pCountry.Trim() + "||" + pCity.Trim() + "|";
			if(dataHash.ContainsKey(key)){
				return (string)dataHash[key];
			}
			return "";
		}

		/// <summary>
		/// Returns the added cities one per call in the order added, back to the first after the
		/// last; "" when there are none.
		/// </summary>
		public string getNextCity(){
			if(dataIndex.Count == 0){
				return "";
			}
			if(nextCityIndex >= dataIndex.Count){
				nextCityIndex = 0;
			}
			return CollectionUtilLight.JsListToArray((string)dataIndex[nextCityIndex++])[1];
		}
		
		public int getCityCount(string pCountry){
			ArrayList cities = (ArrayList)countryCityHash[pCountry.Trim()];
			return cities == null ? 0 : cities.Count;
		}
	}    
}
