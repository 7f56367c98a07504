/*
 * Holds four string names for request kinds as static fields, each value equal to its field name.
 */
namespace Idle.Server
{
    public static class RequestTypes
    {
        public static string UnitLevelUp = "UnitLevelUp";
        public static string FightFinished = "FightFinished";
        public static string AddUnit = "AddUnit";
        public static string SetIdleStartTime = "SetIdleStartTime";
    }
}
