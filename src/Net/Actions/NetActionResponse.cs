/*
 * Abstract base for parsed action results; it carries no data itself.
 */
using Idle.Library.Serialization;
using Newtonsoft.Json.Linq;

namespace Net.Actions
{
	public abstract class NetActionResponse
	{
		protected NetActionResponse()
		{
		}
	}
}
