using Idle.Data;

namespace Idle
{
    public static class ClientCompatibilityCheck
    {
        public static bool IsClientCompatibleWithWorld(World world)
        {
            if (world.WorldInfo == null)
            {
                return true;
            }

            return world.WorldInfo.MinClientBuild <= AppVersion.BuildNumber;
        }
    }
}
