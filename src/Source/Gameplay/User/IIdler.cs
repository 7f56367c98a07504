/*
 * Declares StartIdle and ReturnFromIdle, the latter delivering its response to a callback.
 */
using System;

namespace Idle.User
{
    public interface IIdler
    {
        void StartIdle();
        void ReturnFromIdle(Action<ReturnFromIdleResponse> onResponse);
    }
}
