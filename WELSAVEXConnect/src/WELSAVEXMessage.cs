/*
 * Holds a named message whose field names are listed in order in dataIndex and whose values are
 * kept in dataHash. MessageValue and ToString walk the index and look up each value in the hash,
 * so only fields listed in the index are printed.
 */
using System;
using System.Collections;

namespace WELSAVEX
{
	public class WELSAVEXMessage
	{
		private string fieldName = "";
		private ArrayList dataIndex = new ArrayList();
		private Hashtable dataHash = new Hashtable();

		public WELSAVEXMessage(string fieldName, ArrayList pdataIndex, Hashtable pdataHash)
		{
			this.fieldName=fieldName;
			// The list and table passed in are stored by reference, not copied, so later changes
			// the caller makes to them show up here.
			this.dataIndex = pdataIndex;
			this.dataHash = pdataHash;
		}

		/// <summary>
		/// for test only
		/// </summary>
		public void test()
		{

		}

		/// <summary>
		/// return the value of message element
		/// </summary>
		/// <returns></returns>
		public string MessageValue()
		{
			String msgStr = "";
			for (int i=0; i < dataIndex.Count; i++)
				msgStr = msgStr + " " + dataIndex[i] + "=" + dataHash[dataIndex[i]];

			return msgStr;

		}

		public string FieldName
		{
			get
			{
				return fieldName;
			}
		}

		public bool isFieldExists(string pFieldName)
		{
			if (dataIndex.IndexOf(pFieldName)>=0) {
				return true;
			}
			return false;
		}

		public string getValue(string pIdx)
		{
			// The cast requires string values; a missing key gives null.
			return (string)dataHash[pIdx];
		}

		public ArrayList DataIndex
		{
			get
			{
				return dataIndex;
			}
		}

		public Hashtable DataHash
		{
			get
			{
				return dataHash;
			}
			set
			{
				this.dataHash = value;
			}
		}

		public override String ToString()
		{
			String msgStr = "Name: " + fieldName;

			for (int i=0; i < dataIndex.Count; i++)
				msgStr = msgStr + " " + dataIndex[i] + ":" + dataHash[dataIndex[i]];
			
			// Ends with "\n\r", unlike "\r\n" in WELSAVEXMessageElement.
			msgStr +="\n\r";
			return msgStr;
		}
	}

}
