/*
 * Serializable player account holding its Resources; server request handlers modify it.
 */
using System;
using Idle.Data;

namespace Idle.User
{
    [Serializable]
    public class Account
    {
        public Resources Resources;
    }
}
