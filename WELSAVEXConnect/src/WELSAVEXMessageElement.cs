/*
 * Collects a named element's fields as ordered key/value pairs: setValue records each key in
 * dataIndex and its value in dataHash, so values can be read by key or by position.
 */
using System;
using System.Collections;

namespace WELSAVEX
{
	/// <summary>
	/// Basic msg element
	/// </summary>
	public class WELSAVEXMessageElement
	{
		private string fieldName = "";
		private string lvType = "S";
		private ArrayList dataIndex = new ArrayList();
		private Hashtable dataHash = new Hashtable();
		private bool lvCurrent = false;
		private bool lvdelayRemove = false;

		public WELSAVEXMessageElement(string fieldName,string pType)
		{
			this.fieldName=fieldName;
			dataIndex = new ArrayList();
			dataHash = new Hashtable();
			lvType = pType;
		}

		public string getValue(string pIndex)
		{
			return (string)dataHash[pIndex];
		}

		public string getValue(int pIdx)
		{
			// A position past the end gives an empty string; a negative position reaches the
			// ArrayList indexer, which throws.
			if (pIdx >= dataIndex.Count)
				return "";
			else
				return (string)dataHash[dataIndex[pIdx]];
		}

		public bool getDelayRemove()
		{
			return this.lvdelayRemove;
		}

		public void setCurrent(bool pValue)
		{
			this.lvCurrent = pValue;
		}
		
		public void setValue(string pIndex, string pValue)
		{
			dataIndex.Add(pIndex);
			// Keys must be unique, because Hashtable.Add throws on a duplicate key.
			dataHash.Add(pIndex, pValue);
		}

		public override string ToString()
		{
			String msgStr = "Name: " + fieldName;

			for (int i=0; i < dataIndex.Count; i++)
				msgStr = msgStr + " " + dataIndex[i] + ":" + dataHash[dataIndex[i]];
			
			msgStr = msgStr + "\r\n";
			return msgStr;
		}
	}
}
