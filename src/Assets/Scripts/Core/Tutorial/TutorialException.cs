/*
 * Exception for tutorial errors that carries only a message.
 */
using System;

namespace Idle.Tutorial
{
    public class TutorialException : Exception
    {
        public TutorialException(string message)
            : base(message)
        {
        }
    }
}
