/*
 * Declares an empty class with only a parameterless constructor.
 */
namespace WELSAVEX
{  
	public class WELSAVEXCommon 
	{ 
		public WELSAVEXCommon()
		{
		}
	} 
} // namespace
