/*
 * Holds a server reply as an integer code, an error string and a string-keyed data dictionary,
 * plus an ActionsRequest that every instance creates empty.
 */
using System.Collections.Generic;

namespace Idle.Server
{
    public class ServerResponse
    {
        public int Code;
        public string Error;

        public Dictionary<string, object> Data;


        public ServerResponse(int code, Dictionary<string, object> data, string error)
        {
            this.Code = code;
            this.Error = error;
            this.Data = data;
        }


        public class ActionsRequest
        {
            public int Number;
            public object Data;
        }

        public ActionsRequest ActionReq = new ActionsRequest();
    }
}
