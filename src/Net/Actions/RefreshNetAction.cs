/*
 * Action of type "refresh" whose JSON holds only its id and type.
 */
using Newtonsoft.Json;

namespace Net.Actions
{
	public class RefreshNetAction : ActionRequest
	{
		public RefreshNetAction() : base("refresh") { }
	}
}
