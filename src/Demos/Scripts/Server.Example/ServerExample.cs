/*
 * Builds a sample profile on start, queues refresh, get-profile and update-profile actions into
 * one batch, logs the batch's JSON and sends it through the serialized connection in a coroutine.
 * The actions get ids 0, 1 and 2 because the batch numbers them in the order they are added.
 */
using System;
using System.Collections;
using Net;
using Net.Actions;
using Newtonsoft.Json.Linq;
using UnityEngine;

public class ServerExample : MonoBehaviour
{
    [SerializeField] private ServerConnection serverConnection;	
    
    void Start()
    {
        StartCoroutine(PretendToBeGameForExample(x =>
        {
            Debug.Log($"Server response: {x}");
        }));
    }

    /// <summary>
    /// Runs as a coroutine started from Start, so the sending below can span several frames.
    /// </summary>
    IEnumerator PretendToBeGameForExample(Action<string> response)
    {
	    var userProfile = new UserProfile();
	    userProfile.Name = "Test user";
	    userProfile.ProfileData = new JObject {
		    {"param1", "value1_1"},
		    {"param2", 2.345},
	    };
	    serverConnection.Initialize("http://localhost:8888/api");
	    string profileKey = "new";
	    string sessionKey = string.Empty;
	    var batchRequest = new ServerBatchRequest(profileKey, sessionKey);
	    batchRequest.AddAction(new RefreshNetAction());
	    batchRequest.AddAction(new GetProfileNetAction());
	    batchRequest.AddAction(new UpdateProfileNetAction(userProfile));
		// Waits one frame before serializing and sending.
		yield return null;
	    var requestData = batchRequest.Serialize();
	    Debug.Log($"Client request: {requestData}");
	    // Waiting on the nested coroutine means the final log only runs after SendRequestBatch
	    // finishes.
	    yield return StartCoroutine(serverConnection.SendRequestBatch(batchRequest));
	    Debug.Log($"Server example done");
    }
}
