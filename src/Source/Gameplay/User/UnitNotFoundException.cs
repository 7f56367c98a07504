/*
 * Exception carrying only a message and no other data.
 */
using System;

namespace Idle.User
{
    public class UnitNotFoundException : Exception
    {
        public UnitNotFoundException(string message)
            : base(message)
        {
        }
    }
}
