/*
 * Versioning and news data for a world; MinClientBuild gates client compatibility.
 */
namespace Idle.Data
{
    public class WorldInfo
    {
        public int Version;
        public int MinClientBuild;
        public bool ShowNews;
        public string News;
    }
}
