/*
 * GameObject helpers. One fetches a component and throws InvalidOperationException naming the type
 * and the object when the component is absent. The other destroys the object through Unity's
 * Object.Destroy.
 */
namespace Idle
{
    using System;
    using UnityEngine;

    public static class GameObjectExtensions
    {
        public static T GetRequiredComponent<T>(this GameObject gameObject) where T : Component
        {
            var component = gameObject.GetComponent<T>();

            if (component == null)
            {
                throw new InvalidOperationException("Component " + typeof(T).Name + " required on " + gameObject.name);
            }

            return component;
        }

        public static void Destroy(this GameObject gameObject)
        {
            UnityEngine.Object.Destroy(gameObject);
        }
    }
}
