/*
 * Contract for loading Unity assets by path, making copies of objects and destroying instances.
 */
using UnityEngine;

namespace Brivabex.Sl
{
    public interface IResource
    {
        T Load<T>(string path) where T : Object;
        T MakeInstance<T>(T original) where T : Object;
        void DestroyInstance(GameObject instance);
    }
}
