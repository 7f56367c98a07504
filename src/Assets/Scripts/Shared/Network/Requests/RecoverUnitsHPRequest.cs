/*
 * Action request holding the caller's own list of unit ids, not a copy.
 */
using System.Collections.Generic;

namespace Idle.Server
{
    public class RecoverUnitsHPRequest : ActionRequest
    {
        public readonly List<string> UnitIds;


        public RecoverUnitsHPRequest(List<string> unitIds)
        {
            UnitIds = unitIds;
        }
    }
}
