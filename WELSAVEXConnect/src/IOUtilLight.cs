/*
 * Static file helpers. CreateTempFolder returns true if the folder exists or is created, and false
 * on any exception. WriteTempFile swaps an existing file for a new empty one.
 */
using System.IO;
using System.Windows;
using System.Security.Permissions;

namespace WELSAVEX
{ 
	public class IOUtilLight{//util
		public IOUtilLight(){
		}
		public static bool CreateTempFolder(string folderPath)	{
			if (!Directory.Exists(folderPath)) {
				try {
					Directory.CreateDirectory(folderPath);
					return true;
				}catch{
					return false;
				}
			}else{
				return true;
			}
		}
		/// <summary>
		/// Returns null if the delete or the create fails. The caller closes the returned stream.
		/// </summary>
		public static FileStream WriteTempFile(string filePath){
			if (File.Exists(filePath)) {
				try {
					File.Delete(filePath);
				}catch{
					return null;
				}
			}

			try {
				return File.Create(filePath);
			}catch{
				return null;
			}
		}
		
	}
}
