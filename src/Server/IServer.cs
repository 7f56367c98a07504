/*
 * Server contract: coroutine initialization from prefs and world, request handling with a response
 * callback, and saving.
 */
using System;
using System.Collections;
using Brivabex;
using Idle.Data;

namespace Idle.Server
{
    public interface IServer
    {
        IEnumerator Initialize(IPrefs prefs, World world);
        void ReceiveRequest(ActionRequest request, Action<ServerResponse> resp);
        void Save();
    }
}
