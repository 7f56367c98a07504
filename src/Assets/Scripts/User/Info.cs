/*
 * Serializable data holder with a single public Name string field.
 */
using System;

namespace Idle.User
{
    [Serializable]
    public class Info
    {
        public string Name;
    }
}
