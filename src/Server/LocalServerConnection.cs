/*
 * Passes one request to an IServer. On an Ok code it applies the returned data through the
 * UserUpdater, checks that the response number matches the last request sent, and hands the built
 * response to the callback. Any other code throws.
 */
using System;
using Idle.Server.Local;

namespace Idle.Server
{
	public class LocalServerConnection
	{
		private readonly IServer server;
		private readonly UserUpdater UserUpdater;
		private ActionRequest lastRequest;
		public LocalServerConnection(IServer server, UserUpdater userUpdater)
		{
			this.server = server;
			this.UserUpdater = userUpdater;
		}

		public void Send(ActionRequest request, Action<ActionResponse> onResponse)
		{
			// Only the latest request is kept, so a response to an earlier Send is checked against
			// the newer request.
			lastRequest = request;
			server.ReceiveRequest(request, sResp => {
				if (sResp.Code == ResponseCode.Ok) {
					// User data is applied before the number check, so it still changes when the
					// mismatch throws.
					UserUpdater.Update(sResp.Data);
					if (sResp.ActionReq.Number != lastRequest.Number) {
						throw new Exception("Request and response number dont match");
					}
					var resp = lastRequest.CreateResponse(sResp.ActionReq.Data);
					onResponse(resp);
				} else {
					throw new InvalidOperationException("Unsupported response code: " + sResp.Code);
				}
			});
		}
	}
}
