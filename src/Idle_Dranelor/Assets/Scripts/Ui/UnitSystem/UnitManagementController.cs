using System;
using Brivabex;

namespace Idle.Ui
{
    public class UnitManagementController : MonoGod
    {
        public State state
        {
            get; private set;
        }

        public void Open()
        {
            throw new NotImplementedException("issue 7");
        }

        public enum State
        {
            Open,
            Closed,
            Closing,
            Openning
        }
    }
}
