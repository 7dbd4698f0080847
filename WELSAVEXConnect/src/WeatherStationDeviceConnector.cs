/*
 * Packs a WELSAVEXMessageBox into a 512-slot frame for a weather-station device and writes it to a
 * file, one byte per slot. GetCharArrayFromMessage fills slots 0-12 with fixed bits and format
 * flags and slots 13-41 with up to five days of weather. It puts a marker at 42, the text length
 * at 43-44 (low byte first) and the upper-cased personal message and news from 45. Each slot is an
 * 8-digit bit string that byteToChar turns into a char. SendToDeviceAsFile writes to the path
 * given by SetOutputFilePath.
 */
using System;

using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;

namespace WELSAVEX
{
	//send message to device application
	public class WeatherStationDeviceConnector{
		private string outputFilePath = "";
		/// <summary>
		/// Caps the text that starts at slot 45. 460 characters plus the closing NUL end at slot
		/// 505, inside the frame.
		/// </summary>
		private int maxLengthForMessage = 460;
		private string isDebug = "N";

		public WeatherStationDeviceConnector(string tempFolderPath){ 
		}

		/// <summary>
		/// Returns the slot value of pStr, written in decimal, hexadecimal or binary digits as pType
		/// names; null for any other type.
		/// </summary>
		public char[] toPCFormat(string pType, string pStr){//pType:"DEC8", "BIN8", "HEX8", "BIN5"
			// DEC8 drops minus signs and keeps the low 8 bits, so "300" gives 44. HEX8 parses hex
			// first, so "1F" gives 31. BIN8 and BIN5 use the digits as they are.
			switch(pType){
				case "DEC8":
					return new char[]{byteToChar(getNumberPattern(pStr, 8))};
				case "HEX8":
					return new char[]{byteToChar(getNumberPattern("" + Convert.ToInt32(pStr, 16), 8))};
				case "BIN8":
				case "BIN5":
					return new char[]{byteToChar(pStr)};
			}
			return null;
		}
		
		public void SetOutputFilePath(string outputFilePath){
			this.outputFilePath = outputFilePath;
		}

		public char[] GetCharArrayFromMessage(WELSAVEXMessageBox pMsgBox){
			int newsCount = pMsgBox.NewsCount();

			string sBit = ""; 
			char[] sendChars = new char[512];
			sendChars[0] = byteToChar("10000000"); 
			//Backlight LED Color: Blue, 0=off, 1= 3. RGB. G: Upper/Mid, R: lower 
			sendChars[1] = byteToChar("00000000");
			sendChars[2] = byteToChar("00000000");
			sendChars[3] = byteToChar("00000000");
			sendChars[4] = byteToChar("00000000");
			// Only the last bit differs: 0 for "24hrs", 1 for any other format.
			if(pMsgBox.getTimeFormat() == "24hrs"){
				sendChars[5] = byteToChar("11000000"); 
			}else{
				sendChars[5] = byteToChar("11000001"); 
			}
			sendChars[6] = byteToChar("00000000");
			sendChars[7] = byteToChar("00000000");
			sendChars[8] = byteToChar("00000000");
			sendChars[9] = byteToChar("00000000");
			sendChars[10] = byteToChar("00000000");


			sBit = ""; 
			sBit += "11111100";
			sendChars[11] = byteToChar(sBit); 

			if(pMsgBox.getDegreeFormat() == "c"){
				sBit = "0";
			}else{
				sBit = "1";
			}
			sBit = "0000000"+sBit;
			sendChars[12] = byteToChar(sBit); 

			//[13-41]
			//for each weather
			for(int i = 0; i < 5; i++){
				// A missing WEATHERi leaves its slots at zero. Day 0 takes slots 13-21 and writes
				// the current temperature twice. Days 1-4 take five slots each: 22-26, 27-31,
				// 32-36 and 37-41.
				WELSAVEXWeatherMessage wm = pMsgBox.GetWeather("WEATHER"+i);
				if(null == wm){
					continue;
				}
				if(i == 0){
					//weather pattern
					sendChars[13] = byteToChar(getWeatherPattern(wm.DisplayCode));

					//low
					sendChars[14] = byteToChar(getNumberPattern(wm.TemperatureLow, 8)); 
					sendChars[15] = byteToChar(getNumberSign(wm.TemperatureLow));
					//high
					sendChars[16] = byteToChar(getNumberPattern(wm.TemperatureHigh, 8)); 
					sendChars[17] = byteToChar(getNumberSign(wm.TemperatureHigh));
					//<0.5
					sendChars[18] = byteToChar(getNumberPattern(wm.TemperatureCurrent, 8));
					sendChars[19] = byteToChar(getNumberSign(wm.TemperatureCurrent));
					//>0.5
					sendChars[20] = byteToChar(getNumberPattern(wm.TemperatureCurrent, 8));
					sendChars[21] = byteToChar(getNumberSign(wm.TemperatureCurrent));

				}else if(i == 1){ //each weather has a weather pattern
					sendChars[22] = byteToChar(getWeatherPattern(wm.DisplayCode));
					//low
					sendChars[23] = byteToChar(getNumberPattern(wm.TemperatureLow, 8)); 
					sendChars[24] = byteToChar(getNumberSign(wm.TemperatureLow));
					//high
					sendChars[25] = byteToChar(getNumberPattern(wm.TemperatureHigh, 8)); 
					sendChars[26] = byteToChar(getNumberSign(wm.TemperatureHigh));

				}else if(i == 2){
					sendChars[27] = byteToChar(getWeatherPattern(wm.DisplayCode));
					//low
					sendChars[28] = byteToChar(getNumberPattern(wm.TemperatureLow, 8)); 
					sendChars[29] = byteToChar(getNumberSign(wm.TemperatureLow));
					//high
					sendChars[30] = byteToChar(getNumberPattern(wm.TemperatureHigh, 8)); 
					sendChars[31] = byteToChar(getNumberSign(wm.TemperatureHigh));

				}else if(i == 3){
					sendChars[32] = byteToChar(getWeatherPattern(wm.DisplayCode));
					//low
					sendChars[33] = byteToChar(getNumberPattern(wm.TemperatureLow, 8)); 
					sendChars[34] = byteToChar(getNumberSign(wm.TemperatureLow));
					//high
					sendChars[35] = byteToChar(getNumberPattern(wm.TemperatureHigh, 8)); 
					sendChars[36] = byteToChar(getNumberSign(wm.TemperatureHigh));

				}
				else if(i == 4){
					sendChars[37] = byteToChar(getWeatherPattern(wm.DisplayCode));
					//low
					sendChars[38] = byteToChar(getNumberPattern(wm.TemperatureLow, 8)); 
					sendChars[39] = byteToChar(getNumberSign(wm.TemperatureLow));
					//high
					sendChars[40] = byteToChar(getNumberPattern(wm.TemperatureHigh, 8)); 
					sendChars[41] = byteToChar(getNumberSign(wm.TemperatureHigh));

				}

			}
			
			sendChars[42] = byteToChar("10000001"); 
			
			//length at 43-44, message begins at 45
			string rtnString = "";
			rtnString += pMsgBox.getPersonalMessage()+"   ";
			// Example: a 2-character personal message makes rtnString 5 long and this limit 452. A
			// longer news item is cut to 449 characters plus "...", and with its separator the
			// total reaches 5 + 455 = 460.
			int maxLengthForNews = maxLengthForMessage - rtnString.Length - 3;
			while(newsCount > 0){
				WELSAVEXNewsMessage nm = pMsgBox.GetNextNewsMessage();
				if (nm == null) {
					break;
				}
				newsCount--;

				string c = nm.Content;
				// Over-long news is cut and ends in "...", so that with its separator it fills a frame
				// after the personal message.
				if(c.Length > maxLengthForNews){
					c = c.Substring(0,maxLengthForNews-3)+"...";
				}
				c += "   "; //add 3 spaces as separator
				
				if (rtnString.Length + c.Length <= maxLengthForMessage) {
					rtnString += c;
				}else {
					// GetNextNewsMessage has already advanced past the item that does not fit.
					// Stepping back makes that item lead the next frame.
					pMsgBox.rollbackPrevId();
					break;
				}
			}
			
			rtnString = rtnString.ToUpper();
			if (rtnString != "") {
				for (int j = 0; j < rtnString.Length; j++) {
					sendChars[j + 45] = rtnString[j]; //beginning at 45
					// Each slot is later written as one byte, so characters above 255 become
					// spaces.
					int ch = sendChars[j + 45];
					if (ch > 255) {
						sendChars[j + 45] = ' ';
					}
					if (j == rtnString.Length-1) {
						sendChars[j + 46] = '\0'; 
					}
				}
			}
			
			// The stored length counts the NUL. For example, 300 characters give 301 (0x012D), so
			// slot 43 gets 0x2D and slot 44 gets 0x01.
			string sLenBit = getNumberPattern(System.Convert.ToString(rtnString.Length+1, 10), 16);
			string sLo = sLenBit.Substring(8,8); 
			string sHi = sLenBit.Substring(0,8);
			sendChars[43] = byteToChar(sLo);
			sendChars[44] = byteToChar(sHi);
			
			
			return sendChars;
		}

		/// <summary>
		/// Writes all 512 slots to a freshly recreated file. If the file cannot be replaced,
		/// nothing is written and no error is raised.
		/// </summary>
		public void SendToDeviceAsFile(char[] sendChars) {
			FileStream fs = IOUtilLight.WriteTempFile(this.outputFilePath);
			if (fs != null) {

				for (int i = 0; i < sendChars.Length; i++) {
					fs.WriteByte(Convert.ToByte(sendChars[i]));
				}
				fs.Close();

			}
		}

		public void SetDebug(string isDebug){
			this.isDebug = isDebug;
		}


		/// <summary>
		/// Builds eight bits, highest first: thunder, wind, snow, two rain-level bits, then three
		/// sky bits; an unmatched sky gives 011. Example: "^cloud^^2_rain^^wind^" gives sky 001,
		/// rain 10, snow 0, wind 1 and thunder 0, so 01010001 = 81.
		/// </summary>
		public string getWeatherPattern(string pValue){
			string sBit = "";
			
			if(pValue.IndexOf("^sun^") >= 0){
				sBit = "000";
			}else{
				if(pValue.IndexOf("^sun_cloud^") >= 0){
					sBit = "010";
				}else{
					if(pValue.IndexOf("^cloud^") >= 0){
						sBit = "001";
					}else{ //sun and cloud
						sBit = "011";
					}
				}
			}
			
			//rain
			if(pValue.IndexOf("^1_rain^") >= 0){
				sBit = "01" + sBit;
			}else{
				if(pValue.IndexOf("^2_rain^") >= 0){
					sBit = "10" + sBit;
				}else{
					if(pValue.IndexOf("^3_rain^") >= 0){
						sBit = "11" + sBit;
					}else{
						sBit = "00" + sBit;
					}
				}
			}
			
			//snow
			if(pValue.IndexOf("^snow^") >= 0){
				sBit = "1" + sBit;
			}else{
				sBit = "0" + sBit;
			}
			
			//wind
			if(pValue.IndexOf("^wind^") >= 0){
				sBit = "1" + sBit;
			}else{
				sBit = "0" + sBit;
			}
			
			//thunder
			if(pValue.IndexOf("^lighting^") >= 0){
				sBit = "1" + sBit;
			}else{
				sBit = "0" + sBit;
			}
			
			return sBit;
		}

		/// <summary>
		/// A minus sign anywhere marks the value negative. getNumberPattern encodes the magnitude
		/// separately.
		/// </summary>
		public string getNumberSign(string pValue){
			if(pValue.IndexOf("-") >= 0){
				return "00000001";
			}else{
				return "00000000";
			}
		}

		/// <summary>
		/// After minus signs are removed, pValue must be a whole decimal number, or Int32.Parse
		/// throws. The zero padding fills short values and the last pLen bits are kept, so -5 with
		/// 8 gives "00000101".
		/// </summary>
		public string getNumberPattern(string pValue, int pLen){
			string rtn = "00000000000000000";
			string cValue = pValue.Replace("-", "");
			rtn = rtn + Convert.ToString(Int32.Parse(cValue), 2);
			return rtn.Substring(rtn.Length-pLen,pLen);
		}


		/// <summary>
		/// Reads the digits as binary, most significant first: "11000001" gives 128 + 64 + 1 = 193.
		/// </summary>
		public char byteToChar(string pStr){
			int total = 0;
			int bitUse = 0;
			int len = pStr.Length;

			for(int i = 0; i < pStr.Length; i++){ 
				bitUse = ((int)System.Math.Pow(2, len-i-1)) * Int32.Parse(""+pStr[i]); 
				total |= bitUse;
			} 

			return (char)total;
		}
	}

}
