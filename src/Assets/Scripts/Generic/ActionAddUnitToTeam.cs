/*
 * Defines an action response that exposes a team of unit instances read-only to outside callers.
 */
using Idle.User;
using System.Collections.Generic;

namespace Idle
{
    public class AddUnitToTeamResponse : ActionResponse
    {
        public List<UnitInstance> Team
        {
            get;
            private set;
        }
    }
}
