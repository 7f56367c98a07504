/*
 * Base for batched actions: it holds a fixed type string and an id that the batch assigns, and
 * serializes to an object with "id" and "type".
 */
using Idle;
using Idle.Library.Serialization;
using Newtonsoft.Json.Linq;

namespace Net.Actions
{
	public abstract class ActionRequest : ISerializable
	{
		private int id;
		private string type;

		protected ActionRequest(string type)
		{
			this.type = type;
		}

		public void SetActionId(int id)
		{
			this.id = id;
		}

		public virtual JObject Serialize()
		{
			var d = new JObject();
			d.Add("id", id);
			d.Add("type", type);
			return d;
		}

		/// <summary>
		/// Subclasses shown here don't override this, so they fall back to an EmptyResponse.
		/// </summary>
		public virtual NetActionResponse ParseResponse(string data)
		{
			return new EmptyResponse();
		}
	}
}
