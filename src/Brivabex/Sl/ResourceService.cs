/*
 * IResource service that wraps Unity's Resources.Load, Instantiate and Destroy, so callers such as
 * the survey UI create objects through it.
 */
using UnityEngine;

namespace Brivabex.Sl
{
    public class ResourceService : Service, IResource
    {
        public T Load<T>(string path) where T : Object
        {
            return Resources.Load<T>(path);
        }

        public T MakeInstance<T>(T original) where T : Object
        {
            return Instantiate(original);
        }

        public void DestroyInstance(GameObject instance)
        {
            Destroy(instance);
        }
    }
}
