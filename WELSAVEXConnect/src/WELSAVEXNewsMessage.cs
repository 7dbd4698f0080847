/*
 * Holds a news message's id and content, which stay empty strings until the properties are set.
 */
namespace WELSAVEX
{   
	public class WELSAVEXNewsMessage{
		string id = "";
		string content = "";
		public WELSAVEXNewsMessage() {
		}
		public string Id{
			get{
				return id;
			}
			set {
				id = value;
			}
		}
		public string Content{
			get{
				return content;
			}
			set {
				content = value;
			}
		}
	}
} // namespace
