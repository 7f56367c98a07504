/*
 * Exception that carries only a message and adds no other members.
 */
using System;

namespace Idle.Server.Local
{
    public class RequestNotSupported : Exception
    {
        public RequestNotSupported(string message)
            : base(message)
        {
        }
    }
}
