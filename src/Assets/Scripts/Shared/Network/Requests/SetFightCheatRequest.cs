/*
 * Action request carrying an integer fight index, fixed at construction.
 */
namespace Idle.Server
{
    public class SetFightCheatRequest : ActionRequest
    {
        public readonly int FightIndex;


        public SetFightCheatRequest(int fightIndex)
        {
            FightIndex = fightIndex;
        }
    }
}
