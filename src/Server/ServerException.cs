/*
 * Exception holding just a message, with no further data or behavior.
 */
using System;

namespace Idle.Server
{
    public class ServerException : Exception
    {
        public ServerException(string message)
            : base(message)
        {
        }
    }
}
