/*
 * Profile with a public name and free-form JSON data. It serializes to "name" and "profileData".
 */
using Idle.Library.Serialization;
using Newtonsoft.Json.Linq;

namespace Net
{
	public class UserProfile : ISerializable
	{
		public string Name;
		public JObject ProfileData;

		public JObject Serialize()
		{
			var obj = new JObject();
			obj.Add("name", Name);
			obj.Add("profileData", ProfileData);
			return obj;
		}
	}
}
