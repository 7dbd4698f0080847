/*
 * Stores one label's translations keyed by language code; codes are upper-cased and trimmed in
 * both add and get, so lookups ignore case and surrounding spaces.
 */
using System;
using System.Collections;

namespace WELSAVEX
{
	/// <summary>
	/// System Label Class
	/// </summary>
	public class WELSAVEXLangLabel
	{
		private string langLabel="";
		private Hashtable langHash = new Hashtable();
		public WELSAVEXLangLabel()
		{
        }
		public WELSAVEXLangLabel(string pLangLabel) {
			langLabel=pLangLabel.Trim();
		}
		public void setLangLabel(string pLangLabel) {
			langLabel=pLangLabel.Trim();
		}
		public void add(String pLang,String pTran) {
			String tmpLang=pLang.ToUpper().Trim();
			// A repeated language replaces the earlier translation instead of throwing.
			if (langHash.Contains(tmpLang)) {
				langHash.Remove(tmpLang);
			}
			langHash.Add(tmpLang,pTran);
		}
		public string get(String pLang) {
			String tmpLang=pLang.ToUpper().Trim();
			// An unknown language yields an empty string.
			if (langHash.Contains(tmpLang)) {
				return (string) langHash[tmpLang];
			}
			else 
				return "";
        }
	}
}
