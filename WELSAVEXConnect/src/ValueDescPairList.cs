/*
 * Keeps an ordered list of value/description pairs in which each value appears at most once.
 * Adding a value that is already present only replaces its description, so it keeps its place and
 * lookups by value or by position find one entry per value.
 */
using System;
using System.Collections;

namespace WELSAVEX
{
	/// <summary>
	/// 一个ValueDescPair列表
	/// </summary>
	public class ValueDescPairList
	{
		private ArrayList list = new ArrayList();

		public ValueDescPairList()
		{
		}

        public void ClearAll()
        {
            this.list.Clear();
        }

		public int Count
		{
			get { return list.Count; }
		}

		public void AddValueDescPair(string valueDescJsList)
		{
			// The first item is the value and the second the description, e.g. |01||Open|; fewer
			// than two items makes the indexing throw.
			string[] vdPair = CollectionUtilLight.JsListToArray(valueDescJsList);
			this.AddValueDescPair(vdPair[0], vdPair[1]);
		}

		public void AddValueDescPair(string pairValue, string pairDesc)
		{
			ValueDescPair findPair = this.GetPair(pairValue);
			if (findPair == null)
				list.Add(new ValueDescPair(pairValue, pairDesc));
			else
				findPair.PairDesc = pairDesc;
		}

		public ValueDescPair GetPair(string pairValue)
		{
			for (int i=0; i<list.Count; i++)
			{
				ValueDescPair aPair = (ValueDescPair)list[i];
				if (pairValue == aPair.PairValue)
				{
					return aPair;
				}
			}

			return null;
		}

		public ValueDescPair GetPair(int pairIndex)
		{
			// An index out of range gives null rather than an exception.
			if (pairIndex <0 || pairIndex >= this.list.Count)
				return null;
			else
				return (ValueDescPair)list[pairIndex];
		}
	}
}
