/*
 * Copies CirclePercentage into the material's "_circleSizePercent" float every frame, in edit mode
 * as well as play mode, whenever a material is assigned.
 */
using UnityEngine;
using Brivabex;

namespace Idle.Vis
{
    [ExecuteInEditMode]
    public class CircleShaderController : MonoGod
    {
        [SerializeField]
        Material material;

        public float CirclePercentage = 100f;

        void Update()
        {
            if (material != null)
                material.SetFloat("_circleSizePercent", CirclePercentage);
        }
    }
}
