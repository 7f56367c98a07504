/*
 * Action request carrying a coin amount as a double.
 */
namespace Idle.Server
{
    public class AddCoinsRequest : ActionRequest
    {
        public readonly double Count;


        public AddCoinsRequest(double count)
        {
            this.Count = count;
        }
    }
}
