/*
 * Converts value lists between three text forms and arrays or ArrayLists: the pipe-delimited
 * JsList form |A||B|, the readable List form A, B, and a single-quoted form 'A', 'B' with doubled
 * apostrophes. It also provides union helpers for ArrayList and Hashtable, copies, sorts and
 * compares DataTable rows, and renders Hashtable, DataSet and DataTable as HTML. Splitting on
 * commas is bracketed by EscapeComma and UnescapeComma, which swap literal commas for
 * ESCAPE_COMM_STRING and back, so commas inside items survive. The JsList helpers build on one
 * another: JsListUnion feeds JsListToArray into JsListAppend, and SortDataTable takes its
 * insertion points from i_findLocationForSortDataTable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

namespace WELSAVEX
{
    /// <summary>
    /// 集合的一些工具函数
    /// </summary>
    public class CollectionUtilLight
    {
        /// <summary>
        /// Placeholder for a literal comma while text is split on commas; text that already
        /// contains this exact token comes back with a comma in its place after UnescapeComma.
        /// </summary>
        static string ESCAPE_COMM_STRING = "#MAP_COMMA#";

        public CollectionUtilLight()
        {
        }

        /// <summary>
        /// 将ArrayList转成JS集合格式
        /// </summary>
        /// <param name="al">ArrayList集合</param>
        /// <returns>如：|AAA||BBB||CCC|</returns>
        public static string ArrayListToJsList(ArrayList al)
        {
            string str = "";
            // Each element gets its own pair of pipes, so A, B, C give |A||B||C| and an empty list
            // gives an empty string; elements are turned into text by concatenation, so a null
            // element becomes ||.
            for (int i = 0; i < al.Count; i++)
                str = str + "|" + al[i] + "|";

            return str;
        }

        /// <summary>
        /// 将一个数组转成一列
        /// </summary>
        /// <param name="arr">数组集合</param>
        /// <returns>如AAA, BBB, CCC</returns>
        public static string ArrayToList(string[] arr)
        {
            string list = "";
            // Items after the first are joined with a comma and a space. Commas inside an item are
            // escaped so ListToArray can split the result back: {"a,b", "c"} becomes
            // a#MAP_COMMA#b, c.
            for (int n = 0; n < arr.Length; n++)
            {
                if (list.Length == 0)
                    list = EscapeComma(arr[n]);
                else
                    list = list + ", " + EscapeComma(arr[n]);
            }
            return list;
        }

        /// <summary>
        /// 将一个数组转成Javascript中的集合格式，数组中所有的值用|间隔
        /// </summary>
        /// <param name="arr">数组集合</param>
        /// <returns>如：|AAA||BBB||CCC|</returns>
        public static string ArrayToJsList(string[] arr)
        {
            string list = "";
            // Values are not comma-escaped here because pipes are the delimiters; JsListToArray
            // does its own escaping when it reads the list back.
            for (int n = 0; n < arr.Length; n++)
            {
                list = list + "|" + arr[n] + "|";
            }
            return list;
        }

        /// <summary>
        /// Returns a new list: a shallow copy of a (empty when a is null), followed by each element
        /// of b that is not yet present according to Contains. For example, [1,2] and [2,3] give
        /// [1,2,3]. Duplicates already in a are kept, repeats within b are added only once, and
        /// neither input is modified.
        /// </summary>
        public static ArrayList ArrayListUnion(ArrayList a, ArrayList b)
        {
            ArrayList c = a != null ? (ArrayList)a.Clone() : null;
            ArrayList d = b != null ? (ArrayList)b.Clone() : null;
            if (c == null) c = new ArrayList();
            if (d != null)
            {
                for (int i = 0; i < d.Count; i++)
                {
                    if (!c.Contains(d[i])) c.Add(d[i]);
                }
            }
            return c;
        }

        /// <summary>
        /// 判断一个jsList是不是合法的
        /// </summary>
        /// <param name="jsList"></param>
        /// <returns></returns>
        public static bool IsJsList(string jsList)
        {
            // JsList == null
            if (jsList == null)
                return true;

            // JsList == ""
            if (jsList.Length == 0)
                return true;

            // JsList 格式不正确
            if (!jsList.StartsWith("|") || !jsList.EndsWith("|"))
                return false;

            // 正确的
            return true;
        }

        /// <summary>
        /// JS集合中是不是包含一个值
        /// </summary>
        /// <param name="jsList">JS集合</param>
        /// <param name="testValue">要测试的值</param>
        /// <returns>True or False</returns>
        public static bool InJsList(string jsList, string testValue)
        {
            // 判断集合合法性
            bool chk = IsJsList(jsList);
            // IsJsList accepts null and empty text, so those pass this check and reach the null
            // test below, which returns false for them.
            if (!chk)
                throw new Exception("[CollectionUtil - InJsList] Invalid jsList: " + jsList);
            
            // Wrapping the value in pipes rules out partial hits, so AB is not found in |AAB||C|.
            // An empty testValue searches for || and is found between any two adjacent items.
            if (jsList != null && jsList.IndexOf("|"+testValue+"|") >= 0)
                return true;

            return false;
        }

        /// <summary>
        /// Uses string ==, an ordinal and case-sensitive comparison. A null array gives false, and
        /// a null testValue matches only a null element.
        /// </summary>
        public static bool InArray(string[] stringArr, string testValue)
        {
            if (stringArr == null) return false;

            for (int i = 0; i < stringArr.Length; i++)
            {
                if (stringArr[i] == testValue)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// 一个JS集合中向其中添加一个值
        /// </summary>
        /// <param name="jsList">JS集合</param>
        /// <param name="appendValue">要添加的值</param>
        /// <returns>附加后的JS集合</returns>
        public static string JsListAppend(string jsList, string appendValue)
        {
            // append Value is empty
            if (appendValue.Length == 0)
                return jsList;

            // check whether got this value
            if (jsList.IndexOf("|"+appendValue+"|") >= 0)
                return jsList;

            // Reached only when appendValue is non-empty and not already present in its
            // pipe-wrapped form, so repeated appends never create duplicates. For example, |A|
            // plus B gives |A||B|, and appending A again returns |A| unchanged.
            return jsList + "|" + appendValue + "|";
        }

        /// <summary>
        /// List A 和 List B 的内容做并集
        /// </summary>
        /// <param name="jsListA">List A</param>
        /// <param name="jsListB">List B</param>
        /// <returns></returns>
        public static string JsListUnion(string jsListA, string jsListB)
        {
            // Starts from A unchanged and appends each item of B through JsListAppend, so items
            // already in A and empty items are skipped: |A||B| with |B||C| gives |A||B||C|. A null
            // or empty B returns A as it is. jsListA must not be null when B has non-empty items,
            // because JsListAppend calls IndexOf on it.
            string list = jsListA;
            string[] arr = JsListToArray(jsListB);
            for (int i = 0; i < arr.Length; i++)
            {
                list = JsListAppend(list, arr[i]);
            }
            return list;
        }

        /// <summary>
        /// 在一个jsList中删除一个字段
        /// </summary>
        /// <param name="jsList">JS集合</param>
        /// <param name="removeValue">要删除的值</param>
        /// <returns>删除后的JS集合</returns>
        public static string JsListRemove(string jsList, string removeValue)
        {
            // One Replace removes every pipe-wrapped occurrence, so duplicates all go: |A||B||A|
            // minus A gives |B|. A value that is not present leaves the text unchanged.
            return jsList.Replace("|"+removeValue+"|", "");
        }

        /// <summary>
        /// 将List转换为数组
        /// </summary>
        /// <param name="aList">List串，如: |abc||efg||hij|</param>
        /// <returns>数组，如: {abc,efg,hij}</returns>
        public static string[] JsListToArray(string aList)
        {
            string[] arr;

            // jsList == null || jsList == ""
            if (aList == null) return new string[0];
            if (aList.Length == 0) return new string[0];
            // A list that is only two pipes holds a single empty item.
            if (aList == "||")
            {
                return new string[] {""};
            }

            // Input that is not null and not empty must start and end with a pipe; otherwise the
            // exception message includes the text and both end checks.
            if (!IsJsList(aList))
                throw new Exception("[CollectionUtil - JsListToArray] Invalid JsList: " + aList + ", StartsWith:" + aList.StartsWith("|") + ", EndsWith: " + aList.EndsWith("|"));

            // Trace for |a,b||c|: stripping the outer pipes gives a,b||c, escaping gives
            // a#MAP_COMMA#b||c, each inner || becomes a comma to give a#MAP_COMMA#b,c, and the
            // split and unescape give {"a,b", "c"}. Escaping has to come before the ||
            // replacement, or the item's own comma would also split it.
            aList = aList.Substring(1, aList.Length - 2);
            aList = EscapeComma(aList);
            aList = aList.Replace("||", ",");
            arr = aList.Split(',');

            for(int i=0; i < arr.Length; i++)
                arr[i] = UnescapeComma(arr[i]);
            
            return arr;
        }

        /// <summary>
        /// 将一个JsList转化为人读的列表
        /// </summary>
        /// <param name="jsList">JsList</param>
        /// <returns>人读的列表</returns>
        public static string JsListToList(string jsList)
        {
            // Null and empty give an empty string. Other input is not checked with IsJsList: the
            // outer pipes are stripped and each || becomes a comma and a space, so |A||B| gives A,
            // B. Commas inside items are left as they are.
            if (jsList == null) return "";
            if (jsList.Length == 0) return "";

            string list = jsList;
            list = list.Substring(1, jsList.Length - 2);
            list = list.Replace("||", ", ");

            return list;
        }

        public static string JsListToDBList(string jsList)
        {
            if ((jsList??"")=="") return "";
            string dbList = jsList;
            // Apostrophes are doubled first so that the quotes added afterwards stay single. Then
            // inner || become ', ' and the outer pipes become quotes: |A||O'B| gives 'A', 'O''B'.
            dbList = dbList.Replace("'", "''");
            dbList = dbList.Replace("||", "', '");
            dbList = dbList.Replace("|", "'");

            return dbList;
        }

        /// <summary>
        /// 将一个JSList转成一个数组列表
        /// </summary>
        /// <param name="aList">List</param>
        /// <returns>数组列表</returns>
        public static ArrayList JsListToArrayList(string aList)
        {
            // Null or empty input gives an empty ArrayList; malformed input throws from
            // JsListToArray.
            return new ArrayList(JsListToArray(aList));
        }

        /// <summary>
        /// 对JSList排序
        /// </summary>
        /// <param name="jsList"></param>
        /// <param name="sortDirection"></param>
        /// <returns></returns>
        public string JsListSort(string jsList, SortDirection sortDirection)
        {
            // This is an instance method because it calls the instance method ArrayBubbleSort. It
            // parses, sorts and rebuilds the list, so |c||a||b| sorted ascending gives |a||b||c|,
            // and null or empty input gives an empty string.
            string[] arr = JsListToArray(jsList);
            string[] NewArr = ArrayBubbleSort(arr, sortDirection);
            string list = ArrayToJsList(NewArr);

            return list;
        }

        /// <summary>
        /// 进行Bubble排序
        /// </summary>
        /// <param name="inList"></param>
        /// <param name="sortDirection"></param>
        /// <returns></returns>
        public string[] ArrayBubbleSort(string[] inList, SortDirection sortDirection)
        {
            // fl refers to the same array as inList, so the caller's array is sorted in place and
            // is also the value returned.
            string[] fl = inList;
            for (int i = 0; i < fl.Length; ++i)
            {
                // After pass i, the last i+1 slots already hold their final values, so each inner
                // pass stops one step earlier. Only strictly out-of-order neighbours are swapped,
                // so equal strings keep their relative order.
                for (int j = 0; j < fl.Length - i - 1; ++j)
                {
                    string s;
                    // string.Compare is culture-sensitive and ranks null before any string. A
                    // direction other than Asc or Desc matches neither branch, and the array comes
                    // back unchanged.
                    if (sortDirection.Equals(SortDirection.Asc))
                    {
                        if (string.Compare(fl[j], fl[j + 1]) > 0)
                        {
                            s = fl[j];
                            fl[j] = fl[j + 1];
                            fl[j + 1] = s;
                        }
                    }

                    if (sortDirection.Equals(SortDirection.Desc))
                    {
                        if (string.Compare(fl[j], fl[j + 1]) < 0)
                        {
                            s = fl[j];
                            fl[j] = fl[j + 1];
                            fl[j + 1] = s;
                        }
                    }
                }
            }
            return fl;
        }

        /// <summary>
        /// 将人可识别的列表转为数组
        /// </summary>
        /// <param name="aList">人可识别列表</param>
        /// <returns>数组</returns>
        public static string[] ListToArray(string aList)
        {
            string[] arr;

            if (aList == null) return new string[0];
            if (aList.Length == 0) return new string[0];

            // A comma followed by a space is the separator. It is parked as #MAP_SEPERATOR# so
            // that bare commas can be escaped, and then it becomes a plain comma for the split.
            // Trace: a,b, c becomes a,b#MAP_SEPERATOR#c, then a#MAP_COMMA#b#MAP_SEPERATOR#c, then
            // a#MAP_COMMA#b,c, and finally {"a,b", "c"}.
            aList = aList.Replace(", ", "#MAP_SEPERATOR#");
            aList = EscapeComma(aList);
            aList = aList.Replace("#MAP_SEPERATOR#", ",");
            arr = aList.Split(',');

            for (int i = 0; i < arr.Length; i++)
                arr[i] = UnescapeComma(arr[i]);

            return arr;
        }

        /// <summary>
        /// 将跟List对应的ArrayList
        /// </summary>
        /// <param name="arrList">Array列表</param>
        /// <returns>List列表</returns>
        public static string ArrayListToList(ArrayList arrList)
        {
            // ToArray with the String type requires every element to be a string or null; elements
            // of another type make the conversion throw.
            return ArrayToList((string[])arrList.ToArray(Type.GetType("System.String")));
        }

        public static ArrayList ListToArrayList(string aList)
        {
            return new ArrayList(ListToArray(aList));
        }

        /// <summary>
        /// Returns an empty string for null rather than null. EscapeComma and UnescapeComma undo
        /// each other only for text that does not already contain the placeholder.
        /// </summary>
        public static string EscapeComma(string aStr)
        {
            if (aStr == null) return "";
            return aStr.Replace(",", ESCAPE_COMM_STRING);
        }

        public static string UnescapeComma(string aStr)
        {
            if (aStr == null) return "";
            return aStr.Replace(ESCAPE_COMM_STRING, ",");
        }

        /// <summary>
        /// 将一个Hashtable转成一个Html table用于调试
        /// </summary>
        /// <param name="ht">Hashtable集合</param>
        /// <returns>Html的table</returns>
        public static string HashtableToHtmlTable(Hashtable ht)
        {
            // Builds the markup by concatenation, with a Name/Value header row and one row per
            // entry. Keys and values are written as their ToString text, and rows follow the
            // Hashtable's enumeration order, not the order of insertion.
            string Buff = "";

            Buff = Buff + "<table width=\"100%\" cellspacing=\"1\" cellpadding=\"2\">";

            Buff = Buff + "<tr>";
            Buff = Buff + "\t<td class=\"TITLE2\">Name</td>";
            Buff = Buff + "\t<td class=\"TITLE2\">Value</td>";
            Buff = Buff + "</tr>";

            foreach (DictionaryEntry anEntry in ht)
            {
                Buff = Buff + "<tr>";
                Buff = Buff + "<td class=\"LABEL\">" + anEntry.Key + "</td>";
                Buff = Buff + "<td>" + anEntry.Value + "</td>";
                Buff = Buff + "</tr>";
            }

            Buff = Buff + "</table>";

            return Buff;
        }

        /// <summary>
        /// 将一个DataSet转成一组Html Table
        /// </summary>
        /// <param name="ds">DataSet</param>
        /// <returns>Html Table</returns>
        public static string DataSetToHtmlTable(DataSet ds)
        {
            string Buff = "";

            Buff += "<table width=\"100%\" cellspacing=\"1\" cellpadding=\"2\">";

            Buff += "<tr>";
            Buff += "\t<td class=\"TITLE\">" + ds.DataSetName + "</td>";
            Buff += "</tr>";

            // Each table is rendered by DataTableToHtmlTable and nested in its own row of an outer
            // table headed by the DataSet name.
            foreach (DataTable dt in ds.Tables)
            {
                Buff += "<tr>";
                Buff += "\t<td>";
                Buff += DataTableToHtmlTable(dt);
                Buff += "\t</td>";
                Buff += "</tr>";
            }

            Buff += "</table>";

            return Buff;
        }

        /// <summary>
        /// 将一个DataTable转成一个Html Table
        /// </summary>
        /// <param name="dt">DataTable</param>
        /// <returns>Html Table</returns>
        public static string DataTableToHtmlTable(DataTable dt)
        {
            string Buff = "";

            // The title cell spans every column so it sits over the header row; a table without a
            // name is titled Data Table.
            Buff = Buff + "<table width=\"100%\" cellspacing=\"1\" cellpadding=\"2\" border=\"1\"><tr><td class=\"TITLE2\" colspan=\"" + dt.Columns.Count + "\">";
            if (dt.TableName.Length > 0)
                Buff = Buff + dt.TableName;
            else
                Buff = Buff + "Data Table";

            Buff = Buff + "</td></tr><tr>";

            foreach (DataColumn aCol in dt.Columns)
            {
                Buff = Buff + "<td class=\"LABEL\">" + aCol + "</td>";
            }
            Buff = Buff + "</tr>";

            int i_rows = 0;
            foreach (DataRow aRow in dt.Rows)
            {
                Buff += "<tr>";

                string cssClass;
                // i_rows counts from zero, so rows alternate ROW_1, ROW_2, ROW_1 and so on,
                // starting with ROW_1.
                if (i_rows++ % 2 == 0)
                    cssClass = "ROW_1";
                else
                    cssClass = "ROW_2";

                foreach (DataColumn aCol in dt.Columns)
                {
                    Buff = Buff + "<td class=\"" + cssClass + "\">" + aRow[aCol] + "</td>";
                }
                Buff += "</tr>";
            }

            Buff += "</table>";

            return Buff;
        }

        /// <summary>
        /// 复制一个DataTable，给每个字段赋值为Text
        /// 解决DataTable数据复制过来的问题
        /// </summary>
        /// <param name="sourceDataTable">源数据表</param>
        /// <returns>新数据表</returns>
        public static DataTable CloneDataTableWithData(DataTable sourceDataTable)
        {
            // Clone copies only the schema and no rows. Each column is switched to string while
            // the table is still empty, because a column's DataType cannot be changed once it
            // holds data.
            DataTable newDataTable = sourceDataTable.Clone();
            foreach (DataColumn dataCol in newDataTable.Columns)
            {
                dataCol.DataType = typeof(string);
            }

            foreach (DataRow srcRow in sourceDataTable.Rows)
            {
                DataRow newRow = newDataTable.NewRow();
                foreach (DataColumn dataCol in newDataTable.Columns)
                {
                    // Each value is copied as its text; concatenating DBNull gives an empty
                    // string, so missing values become empty strings.
                    newRow[dataCol.ColumnName] = "" + srcRow[dataCol.ColumnName];
                }

                newDataTable.Rows.Add(newRow);
            }

            return newDataTable;
        }

        /// <summary>
        /// 把一个行中所有字段复制到另外一个行中(只复制column name 相同的字段)
        /// </summary>
        /// <param name="srcRow">原行</param>
        /// <param name="descRow">目标行</param>
        public static void CopyDataRow(DataRow srcRow, DataRow descRow)
        {
            // Copies only the columns whose names appear in both rows' tables and leaves the
            // others alone. Values are assigned as they are, so each target column's type must
            // accept them.
            foreach (DataColumn col in srcRow.Table.Columns)
            {
                if (descRow.Table.Columns.Contains(col.ColumnName))
                    descRow[col.ColumnName] = srcRow[col.ColumnName];
            }
        }

        /// <summary>
        /// 把一个数据表进行排序
        /// 排序线路:定义一个ArrayList for 原始DataTable
        /// 对arraylist进行排序
        /// 再把新的array list中按照顺序加入一个新的DataTable
        /// </summary>
        /// <param name="dt">需要排序的DataTable</param>
        /// <param name="sortFieldName">需要排序的字段名称</param>
        /// <param name="sortMethod">排序方式</param>
        /// <param name="sortDir">方向</param>
        /// <returns></returns>
        public static DataTable SortDataTable(DataTable dt, string sortFieldName, SortMethod sortMethod, SortDirection sortDir)
        {
            //////////////////////////////////////////////////////////////
            // STEP 1: copy orig data table into an arraylist
            //////////////////////////////////////////////////////////////
            ArrayList sortedAL = new ArrayList();
            // Insertion sort: each row goes before the first already-placed row with a greater
            // key, so rows with equal keys keep their original order. Keys are read as text, and
            // DBNull becomes an empty string.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                string newValue = "" + dt.Rows[i][sortFieldName];

                // try to find location in the sorted arraylist
                int locationIndex = i_findLocationForSortDataTable(sortedAL, sortFieldName, newValue, sortMethod);

                // not found location, push to end of arraylist
                if (locationIndex < 0)
                {
                    // A result of -1 means no placed row has a greater key, so this row goes last.
                    sortedAL.Add(dt.Rows[i]);
                }
                // found location, insert this new row
                else
                {
                    sortedAL.Insert(locationIndex, dt.Rows[i]);
                }
            }

            //////////////////////////////////////////////////////////////
            // STEP 2: create sorted data table from the sorted arraylist
            //////////////////////////////////////////////////////////////
            DataTable sortedDT = dt.Clone();
            // The list is always in ascending order, and Desc just walks it backwards: keys 3, 1,
            // 2 give 1, 2, 3 for Asc and 3, 2, 1 for Desc, with equal keys in reverse of their
            // original order. A direction matching neither case gives the schema with no rows.
            switch (sortDir)
            {
                case SortDirection.Asc:
                    for (int i = 0; i < sortedAL.Count; i++)
                    {
                        DataRow origionalRow = (DataRow)sortedAL[i];
                        DataRow sortedRow = sortedDT.NewRow();
                        foreach (DataColumn dataCol in sortedDT.Columns)
                        {
                            // Rows are copied value by value into new rows, because a DataRow that
                            // belongs to dt cannot be added to another table.
                            sortedRow[dataCol.ColumnName] = origionalRow[dataCol.ColumnName];
                        }
                        sortedDT.Rows.Add(sortedRow);
                    }
                    break;

                case SortDirection.Desc:
                    for (int i = sortedAL.Count - 1; i >= 0; i--)
                    {
                        DataRow origionalRow = (DataRow)sortedAL[i];
                        DataRow sortedRow = sortedDT.NewRow();
                        foreach (DataColumn dataCol in sortedDT.Columns)
                        {
                            sortedRow[dataCol.ColumnName] = origionalRow[dataCol.ColumnName];
                        }
                        sortedDT.Rows.Add(sortedRow);
                    }
                    break;
            }

            //////////////////////////////////////////////////////////////
            // STEP 3: return the result
            //////////////////////////////////////////////////////////////
            return sortedDT;
        }

        /// <summary>
        /// 函数把一个新的值加入一个可排序之中，并返回这个值的位置
        /// </summary>
        /// <param name="al">需要加入的ArrayList</param>
        /// <param name="newValue">需要加入的值</param>
        /// <param name="sortFieldName">需要排序的Column</param>
        /// <param name="sortMethod">排序方式</param>
        /// <returns>插入位置，找不到则返回-1</returns>
        private static int i_findLocationForSortDataTable(ArrayList al, string sortFieldName, string newValue, SortMethod sortMethod)
        {
            // Returns the index of the first placed row whose key is strictly greater than
            // newValue. With placed keys 1, 3, 5 and newValue 3, it returns 2, which puts the new
            // 3 after the existing one.
            for (int i = 0; i < al.Count; i++)
            {
                switch (sortMethod)
                {
                    case SortMethod.Numeric:
                        // In Numeric mode both keys are parsed on every comparison, and every key
                        // must be a valid Int32, including empty ones; otherwise Parse throws.
                        if (System.Int32.Parse(newValue) < System.Int32.Parse("" + ((DataRow)al[i])[sortFieldName]))
                        {
                            return i;
                        }
                        break;
                    case SortMethod.String:
                        // String mode uses CompareTo, which is culture-sensitive, as in
                        // ArrayBubbleSort.
                        if (newValue.CompareTo("" + ((DataRow)al[i])[sortFieldName]) < 0)
                        {
                            return i;
                        }
                        break;
                }
            }

            // Also returned for an empty list and for a SortMethod matching neither case; in that
            // case rows keep their input order.
            return -1;
        }

        /// <summary>
        /// 比对两筆DataRow之間的差異，差異之用JSList格式列出
        /// </summary>
        /// <param name="rowA">比對列(A)</param>
        /// <param name="rowB">比對列(B)</param>
        /// <returns>不同欄位的用JSList格式列出</returns>
        public static string FindDifferentColumnJsList(DataRow rowA, DataRow rowB)
        {
            string diffColumns = "";
            foreach (DataColumn dataCol in rowA.Table.Columns)
            {
                // Columns come from rowA's table, and each one must also exist in rowB's table or
                // the indexer throws. Values are compared as text, so an int 1 equals the string
                // "1" and DBNull equals an empty string. Differences collect as a JsList such as
                // |Name||Age|, and rows that match give an empty string.
                if (("" + rowA[dataCol.ColumnName]) != ("" + rowB[dataCol.ColumnName]))
                {
                    diffColumns = JsListAppend(diffColumns, dataCol.ColumnName);
                }
            }

            return diffColumns;
        }

        /// <summary>
        /// 两个Hashtable做UNION操作
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns>返回新的集合</returns>
        public static Hashtable HashtableUnion(Hashtable a, Hashtable b)
        {
            // Always returns a new Hashtable: a shallow clone of a plus each key of b that a
            // lacks, so a's value wins when both have a key. A null a gives a clone of b, and two
            // nulls give an empty table.
            Hashtable ht = new Hashtable();

            if (a != null)
            {
                ht = (Hashtable)a.Clone();

                if (b != null)
                {
                    foreach (DictionaryEntry item in b)
                    {
                        if (!ht.Contains(item.Key))
                        {
                            ht.Add(item.Key, item.Value);
                        }
                    }
                }
            }
            else
            {
                if (b != null)
                {
                    ht = (Hashtable)b.Clone();
                }
            }

            return ht;
        }

        /// <summary>
        /// Adds the key when it is missing and otherwise replaces its value, so a repeated key
        /// never throws; hash must not be null.
        /// </summary>
        public static void SetHashValue(Hashtable hash, string fieldName, Object newValue)
        {
            if (!hash.Contains(fieldName))
            {
                hash.Add(fieldName, newValue);
            }
            else
            {
                hash[fieldName] = newValue;
            }
        }

        /// <summary>
        /// 通过Key String 和 Value String生成一个Hashtable
        /// 每个Key和Value是按定义顺序来匹配的
        /// </summary>
        /// <param name="keyString">key串</param>
        /// <param name="valueString">value串</param>
        /// <returns>hashtable</returns>
        public static Hashtable StringToHash(string keyString, string valueString)
        {
            // Pairs characters by position, so keys ABC and values xyz give A→x, B→y, C→z.
            // valueString must be at least as long as keyString or Substring throws, and its extra
            // characters are ignored. A repeated character in keyString makes Add throw.
            int keyStringLen = keyString.Length;
            Hashtable ht = new Hashtable();
            for (int idx = 0; idx < keyStringLen; idx++)
            {
                string key = keyString.Substring(idx, 1);
                string val = valueString.Substring(idx, 1);
                ht.Add(key, val);
            }
            return ht;
        }

        /// <summary>
        /// 一个jsList中含有column名称，生成一个DataTable
        /// </summary>
        public static DataTable CreateDataTable(string jsFieldNameList)
        {
            // Each name in the JsList becomes a column. Null or empty input gives a table with no
            // columns, and a duplicate name makes Columns.Add throw.
            DataTable dataTable = new DataTable();
            string[] fieldNameArr = JsListToArray(jsFieldNameList);
            for (int i = 0; i < fieldNameArr.Length; i++)
            {
                dataTable.Columns.Add("" + fieldNameArr[i]);
            }
            return dataTable;
        }
    }
}
