/*
 * Collects actions under one profile key and session key and serializes them into a single compact
 * JSON request. Each added action is stamped with its index in the list, so ids run 0, 1, 2 in
 * insertion order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Net.Actions;
using Newtonsoft.Json.Linq;

namespace Net
{
	public class ServerBatchRequest
	{
		private readonly List<ActionRequest> actions; 
		private readonly string profileKey;
		private readonly string sessionKey;
		private int requestId;

		public ServerBatchRequest(string profileKey, string sessionKey)
		{
			actions = new List<ActionRequest>();
			this.profileKey = profileKey;
			this.sessionKey = sessionKey;
			requestId = 0;
		}

		public void AddAction(ActionRequest action)
		{
			// Count is read before the Add, so the first action gets id 0 and the third gets id 2.
			action.SetActionId(actions.Count);
			actions.Add(action);
		}

		public string Serialize()
		{
			// Each action serializes itself; the array keeps insertion order.
			var actionsJArray = new JArray(actions.Select(a => a.Serialize()));
			var obj = new JObject();
			obj.Add("key", profileKey);
			obj.Add("sessionKey", sessionKey);
			obj.Add("requestId", requestId);
			obj.Add("actions", actionsJArray);
			// Formatting.None produces single-line JSON with no whitespace.
			return obj.ToString(Newtonsoft.Json.Formatting.None);
		}
	}
}
