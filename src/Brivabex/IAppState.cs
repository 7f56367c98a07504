/*
 * State contract for AppStateManager: entered, exited and updated once per frame.
 */
namespace Brivabex
{
    public interface IAppState
    {
        void Enter();
        void Exit();
        void UpdateLoop();
    }
}
