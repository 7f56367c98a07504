/*
 * Action of type "update_profile" that sends the given profile along with its id and type.
 */
using Idle;
using Idle.Library.Serialization;
using Newtonsoft.Json.Linq;

namespace Net.Actions
{
	class UpdateProfileNetAction : ActionRequest
	{
		private readonly UserProfile userProfile;

		public UpdateProfileNetAction(UserProfile profile) : base("update_profile")
		{
			userProfile = profile;
		}

		public override JObject Serialize()
		{
			var d = base.Serialize();
			// The profile's "name" and "profileData" keys land at the top level, next to "id" and
			// "type".
			d.Merge(userProfile.Serialize());
			return d;
		}
	}
}
