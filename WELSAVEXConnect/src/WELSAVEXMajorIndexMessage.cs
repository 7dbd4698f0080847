/*
 * Holds a major-index message's id and content, both empty strings until set through the
 * properties.
 */
namespace WELSAVEX
{   
	public class WELSAVEXMajorIndexMessage{
		string id = "";
		string content = "";
		public WELSAVEXMajorIndexMessage() {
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
