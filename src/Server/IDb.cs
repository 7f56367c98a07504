/*
 * Storage contract for id-keyed entities: load, save, add with an overwrite flag, existence check
 * and typed get.
 */
namespace Idle.Server
{
    public interface IDb
    {
        void Load();
        void Save();
        void AddEntity(string id, object obj, bool overwrite);
        bool ExistsEntity(string id);
        T GetEntity<T>(string id) where T : class;
    }
}
