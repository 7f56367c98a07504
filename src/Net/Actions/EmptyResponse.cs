/*
 * Response with no data, returned by default from ActionRequest.ParseResponse.
 */
using Idle;
using Newtonsoft.Json.Linq;

namespace Net.Actions
{
	public class EmptyResponse : NetActionResponse
	{
	}
}
