/*
 * Action request to hire units of one id; the constructor throws NotSupportedException for any
 * count other than exactly one, zero included.
 */
using System;

namespace Idle.Server
{
    public class HireUnitsRequest : ActionRequest
    {
        public readonly string UnitId;
        public readonly long Count;


        public HireUnitsRequest(string unitId, long count)
        {
            if (count != 1)
                throw new NotSupportedException("Hiring zero or more than one unit is not supported yet");

            UnitId = unitId;
            Count = count;
        }
    }
}
