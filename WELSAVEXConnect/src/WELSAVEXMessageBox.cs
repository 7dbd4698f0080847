/*
 * Collects weather and news items for a device display in two stages. SetData parses one list
 * string into temporary caches. refreshMsgToLoopMsg then copies those into the live caches,
 * applies pending degree and time formats and empties the temporary state. GetWeather and
 * GetNextNewsMessage read only the live caches, so nothing set since the last refresh is visible.
 * News is handed out round-robin through currentIndex. newContent turns true when a refresh
 * replaces a live cache and stays true until setIsNewContent resets it.
 */
using System;
using System.Collections; 

namespace WELSAVEX
{
	public class WELSAVEXMessageBox{ 
		/// <summary>
		/// currentIndex is the position in newsIndexCache of the next news item handed out.
		/// prevIndex holds its value before the last nextIdx, so one step can be undone.
		/// </summary>
		int currentIndex = 0;
		int prevIndex = 0;
		/// <summary>
		/// In each cache pair, the list keeps ids in arrival order and the table maps each id to
		/// its message. The temp pairs are filled by SetData and read only by refreshMsgToLoopMsg.
		/// </summary>
		ArrayList newsIndexCache = new ArrayList();
		Hashtable newsHashCache = new Hashtable();
		ArrayList newsIndexTempCache = new ArrayList();
		Hashtable newsHashTempCache = new Hashtable();

		ArrayList weatherIndexCache = new ArrayList();
		Hashtable weatherHashCache = new Hashtable();
		ArrayList weatherIndexTempCache = new ArrayList();
		Hashtable weatherHashTempCache = new Hashtable();

		String degreeFormat = "c";
		String timeFormat = "24hrs";
		/// <summary>
		/// These are pending formats. An empty value keeps the live format on refresh.
		/// </summary>
		String timeFormatTemp = "24hrs";
		String degreeFormatTemp = "";
		string personalMessage = "";

		bool isReceivingMsg = false;
		bool refreshWeather = true; //if not available, use cache
		bool refreshMsg = true;
		bool newContent = false; //send to device need flag
		/// <summary>
		/// When set, the next refresh replaces both live caches even from empty temp caches, which
		/// empties them. The refresh then clears the flag.
		/// </summary>
		bool forceUpdateFromTempChache = false;

		public WELSAVEXMessageBox(){
		} 
		public int WeatherCnt(){
			return weatherIndexCache.Count;
		}
		public int NewsCount(){
			return newsIndexCache.Count;
		}
		public void SetTimeFormat(string newFormat){
			this.timeFormatTemp = newFormat;
		}
		public void SetDegreeFormatTemp(string newFormat){
			this.degreeFormatTemp = newFormat;
		}

		public string getPersonalMessage(){
			return personalMessage;
		}

		public void setPersonalMessage(string pStr){
			personalMessage = pStr;
		}
		
		/// <summary>
		/// Returns false only for input that is not a list string. Any list is accepted, even one
		/// with fewer than two elements or an unmatched tag. The tag is element 0, matched by
		/// substring: WEATHER first, then MSG, then INDEX. Repeating a tag before the next refresh
		/// makes Hashtable.Add throw.
		/// </summary>
		public bool SetData(string formatedData){
			bool isJs = CollectionUtilLight.IsJsList(formatedData);
			if(!isJs){
				return false;
			}
			
			string [] formatedDataA = CollectionUtilLight.JsListToArray(formatedData);
			if(formatedDataA.Length >= 2){
				string tc = formatedDataA[0];
				
				if(tc.IndexOf("WEATHER") >= 0){
					WELSAVEXWeatherMessage wm = new WELSAVEXWeatherMessage();
					wm.WeatherId = tc;
					// Only the exact tag WEATHER0 carries a current temperature, at element 10, so
					// its list needs 11 elements. Other weather lists need 9, since only even
					// positions are read.
					if(tc == "WEATHER0"){
						wm.TemperatureCurrent = formatedDataA[10];
					}
					wm.Day = formatedDataA[2];
					wm.TemperatureLow = formatedDataA[4];
					wm.TemperatureHigh = formatedDataA[6];
					wm.DisplayCode = formatedDataA[8];
					weatherHashTempCache.Add(tc, wm);
					weatherIndexTempCache.Add(tc);
				}else if(tc.IndexOf("MSG") >= 0){
					WELSAVEXNewsMessage mm = new WELSAVEXNewsMessage();
					mm.Id = tc;
					mm.Content = formatedDataA[2];
					newsHashTempCache.Add(tc, mm);
					newsIndexTempCache.Add(tc);
				}else if(tc.IndexOf("INDEX") >= 0){
					WELSAVEXNewsMessage mi = new WELSAVEXNewsMessage();
					mi.Id = tc;
					mi.Content = formatedDataA[2];
					newsHashTempCache.Add(tc, mi);
					newsIndexTempCache.Add(tc);
				}
				
			}
			return true;
		}
		
		public void resetMsgIdx(){
			currentIndex = 0;
		}
		
		public int getMsgIdx(){
			return currentIndex;
		}

		/// <summary>
		/// Wraps to 0 past the end: with 3 items, index 2 becomes 3 and then 0. On an empty cache
		/// the index stays 0.
		/// </summary>
		public void nextIdx(){
			prevIndex = currentIndex;
			currentIndex++;
			if(currentIndex >= newsIndexCache.Count){
				currentIndex = 0;
			}
		}
		/// <summary>
		/// Restores only the position before the latest nextIdx. A second call changes nothing.
		/// </summary>
		public void rollbackPrevId(){
			currentIndex = prevIndex;
		}

		/// <summary>
		/// Returns the item at currentIndex, then advances, so successive calls cycle through the
		/// news. Returns null when there is none.
		/// </summary>
		public WELSAVEXNewsMessage GetNextNewsMessage(){
			if(newsIndexCache.Count == 0){
				return null;
			}
			WELSAVEXNewsMessage rtn = GetNewsMessage(""+newsIndexCache[currentIndex]);
			nextIdx();
			return rtn;
		}

		public WELSAVEXNewsMessage GetNewsMessage(string fieldName){
			if(newsHashCache.Contains(fieldName)){
				return (WELSAVEXNewsMessage)newsHashCache[fieldName];
			}
			return null;
		}
		public WELSAVEXWeatherMessage GetWeather(string fieldName){
			if(weatherHashCache.Contains(fieldName)){
				return (WELSAVEXWeatherMessage)weatherHashCache[fieldName];
			}
			return null;
		}
		

		//only if first value is ready, then re-initial message
		public void refreshMsgToLoopMsg(bool hasMsg){
			// News is replaced only when temp news exists and hasMsg is true, or when forced, and
			// the rotation restarts at the first item. Otherwise ClearTempCache below drops the
			// temp news.
			if((newsIndexTempCache.Count > 0 && hasMsg) || forceUpdateFromTempChache){
				newsIndexCache.Clear();
				newsHashCache.Clear();
				for (int i = 0; i < newsIndexTempCache.Count; i++){
					newsIndexCache.Add(newsIndexTempCache[i]);
					newsHashCache.Add(newsIndexTempCache[i], newsHashTempCache[newsIndexTempCache[i]]);

				}
				this.newContent = true;

				currentIndex = 0;
				prevIndex = 0;
			}

			// Weather is replaced whenever temp weather exists, whatever hasMsg is.
			if (weatherIndexTempCache.Count > 0 || forceUpdateFromTempChache){
				weatherIndexCache.Clear();
				weatherHashCache.Clear();
				for (int i = 0; i < weatherIndexTempCache.Count; i++){
					weatherIndexCache.Add(weatherIndexTempCache[i]);
					weatherHashCache.Add(weatherIndexTempCache[i], weatherHashTempCache[weatherIndexTempCache[i]]);
				}
				this.newContent = true;
			}
			
			if(degreeFormatTemp != ""){
				this.degreeFormat = degreeFormatTemp;
			}
			if(timeFormatTemp != ""){
				this.timeFormat = timeFormatTemp;
			}
			
			forceUpdateFromTempChache = false;
			
			ClearTempCache();
		}

		/// <summary>
		/// Lists one entry per live news item, in rotation order, each ending in \n\r. The rotation
		/// position is not moved.
		/// </summary>
		public string GetMessageListing(){
			string rtnStr = "";
			for (int i = 0; i < newsIndexCache.Count; i++){
				WELSAVEXNewsMessage mm = GetNewsMessage("" + newsIndexCache[i]);
				rtnStr += "Name: " + mm.Id + " Content:" + mm.Content + "\n\r";
			}
			
			return rtnStr;
		}

		public bool IsReceivingMsg(){
			return isReceivingMsg;
		}
		public void SetReceiveMsg(bool aBool){
			isReceivingMsg = aBool;
		}
		
		/// <summary>
		/// Also empties both pending formats, so a later refresh keeps the live formats unless new
		/// ones are set.
		/// </summary>
		public void ClearTempCache() {
			this.newsIndexTempCache.Clear();
			this.newsHashTempCache.Clear();
			this.weatherIndexTempCache.Clear();
			this.weatherHashTempCache.Clear();
			this.degreeFormatTemp = "";
			this.timeFormatTemp = "";
		}
		
		public void setRefreshWeather(bool pVal){
			this.refreshWeather = pVal;
		}
		public void setRefreshMsg(bool pVal){
			this.refreshMsg = pVal;
		}
		public bool isRefreshWeather(){
			return refreshWeather;
		}
		public bool isRefreshMsg(){
			return refreshMsg;
		}
		public bool isNewContent(){
			return newContent;
		}
		public void setIsNewContent(bool pVal){
			newContent = pVal;
		}
		
		public string getTimeFormat(){
			return this.timeFormat;
		}
		public string getDegreeFormat(){
			return this.degreeFormat;
		}

		public bool ForceUpdateFromTempChache {
			set {
				forceUpdateFromTempChache = value;
			}
			get {
				return forceUpdateFromTempChache;
			}
		}
		
		public override string ToString() {
			string rtnStr = "****** "+DateTime.Now+" ******\r\n";
			
			rtnStr += "MessageBox Content:\r\n";
			rtnStr += "degreeFormat = " + degreeFormat + "\r\n";
			rtnStr += "degreeFormatTemp = " + degreeFormatTemp + "\r\n";
			rtnStr += "currentIndex = "+currentIndex+"\r\n";
			
			rtnStr += "newsIndexCache Count = "+newsIndexCache.Count+"\r\n";
			rtnStr += "newsHashCache Count = "+newsHashCache.Count+"\r\n";
			
			rtnStr += "newsIndexTempCache Count = "+newsIndexTempCache.Count+"\r\n";
			rtnStr += "newsHashTempCache Count = "+newsHashTempCache.Count+"\r\n";
			
			rtnStr += "weatherIndexCache Count = "+weatherIndexCache.Count+"\r\n";
			rtnStr += "weatherHashCache Count = "+weatherHashCache.Count+"\r\n";
			
			rtnStr += "weatherIndexTempCache Count = "+weatherIndexTempCache.Count+"\r\n";
			rtnStr += "weatherHashTempCache Count = "+weatherHashTempCache.Count+"\r\n";
			
			rtnStr += "newContent = "+isNewContent()+"\r\n";
			
			return rtnStr;
		}
	}

}
