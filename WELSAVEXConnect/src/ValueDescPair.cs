/*
 * Declares three enums and a mutable pair of strings, a value and its description, built from two
 * strings or from a list string.
 */
using System; 
using System.Windows;

namespace WELSAVEX
{   
	public enum MessageType {STRING}; 

	public enum SortMethod : int { String, Numeric };  
	public enum SortDirection : int { Asc, Desc };

	public class ValueDescPair{
		string pairValue = "";
		string pairDesc = "";
		
		public ValueDescPair(string pairValue, string pairDesc){
			this.pairValue = pairValue;
			this.pairDesc = pairDesc;
		}

		//["C","°C"]
		public ValueDescPair(string valueDescJsList){
			// Element 0 becomes the value and element 1 the description. A list with fewer than
			// two elements makes this indexing throw.
			string [] parts = CollectionUtilLight.JsListToArray(valueDescJsList);
			pairValue = parts[0];
			pairDesc = parts[1];
		}
		
		public string PairValue {
			get{
				return pairValue;
			}
			set {
				pairValue = value;
			}
		}

		public string PairDesc {
			get{
				return pairDesc;
			}
			set {
				pairDesc = value;
			}
		}
	}
} // namespace
