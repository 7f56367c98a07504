/*
 * Interface for the trigger-driven state machine that AppStateManager implements.
 */
namespace Brivabex
{
    public interface IAppStateManager
    {
        IAppState EntryState { get; set; }
        void AddTransition(IAppState from, string trigger, IAppState to);
        void Trigger(string trigger);
    }
}
