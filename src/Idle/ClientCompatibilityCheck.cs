/*
 * The client fits a world when its build number is at least the world's MinClientBuild; equal
 * counts as compatible.
 */
using Idle.Data;

namespace Idle
{
    public static class ClientCompatibilityCheck
    {
        public static bool IsClientCompatibleWithWorld(World world)
        {
            return world.WorldInfo.MinClientBuild <= AppVersion.BuildNumber;
        }
    }
}
