/*
 * Spawns ParticleCount particles, one every emitDelay seconds, from a coroutine started by Emit.
 * Each particle sits in its own container at a random point around this object, is given
 * dstTransform as its destination and is parented under srcTransform. Each container's Fire
 * completion raises OnParticleFinish. With destroyAfterEmit set, the pool object is destroyed
 * after the loop, but containers under srcTransform are not children of it.
 */
using System;
using System.Collections;
using Brivabex;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

namespace Idle.Ui
{
    public class CustomParticlePool : MonoGod
    {
        /// <summary>
        /// Raised once per particle, not once per batch; the null check runs at each call, so
        /// subscribers added mid-emission still get later particles.
        /// </summary>
        public Action OnParticleFinish;

        public string ParticleParentName;

        [SerializeField] private CustomParticle particleContainerPrefab;
        [SerializeField] private GameObject particlePrefab;

        public string SortingLayer = "Ui";
        public int SortingOrder = 32200;

        public float Radius = 1;
        [SerializeField] private float containerScale = 1;

        [SerializeField] private float emitDelay = 0;
        public int ParticleCount = 0;

        [SerializeField] private bool randomContainerRotation;

        /// <summary>
        /// These three fields are overwritten by every Emit, so a second Emit during a running
        /// coroutine redirects that coroutine's remaining particles too.
        /// </summary>
        private bool destroyAfterEmit;

        private Transform dstTransform;
        private Transform srcTransform;

        public void Emit(bool destroyAfterEmit, Transform srcTransform, Transform dstTransform)
        {
            this.dstTransform = dstTransform;
            this.srcTransform = srcTransform;
            this.destroyAfterEmit = destroyAfterEmit;

            StartCoroutine(EmitCoroutine());
        }

        private IEnumerator EmitCoroutine()
        {
            // A ParticleCount of zero or less spawns nothing, and the pool is destroyed at once if
            // requested.
            for (var i = 0; i < ParticleCount; i++)
            {
                var particleContainer = Object.Instantiate(particleContainerPrefab.gameObject).GetComponent<CustomParticle>();
                particleContainer.DestinationTransform = dstTransform;
                particleContainer.transform.SetParent(srcTransform);

                particleContainer.transform.localScale = new Vector3(containerScale, containerScale, 1);

                var rndInsideCircle = Random.insideUnitCircle;
                // The offset is in world space around the pool, not srcTransform: Radius 2 with a
                // sample of (0.5, -0.25) gives an offset of (1, -0.5, 0).
                particleContainer.transform.position = transform.position + new Vector3(rndInsideCircle.x, rndInsideCircle.y, 0) * Radius;

                var particle = Object.Instantiate(particlePrefab);
                particle.transform.SetParent(particleContainer.transform);
                particle.transform.localPosition = Vector3.zero;
                particle.transform.localScale = Vector3.one;

                // A per-particle Canvas with override sorting lets SortingLayer and SortingOrder
                // fix draw order regardless of the parent canvas.
                var canvas = particle.AddComponent<Canvas>();
                canvas.overrideSorting = true;
                canvas.sortingLayerName = SortingLayer;
                canvas.sortingOrder = SortingOrder;

                if (randomContainerRotation)
                {
                    particleContainer.transform.localEulerAngles = new Vector3(0, 0, Random.Range(0, 360));
                }

                particleContainer.Fire(() =>
                {
                    if (OnParticleFinish != null)
                    {
                        OnParticleFinish();
                    }
                });

                // The wait also follows the last particle: with 5 particles and a 0.1s delay, the
                // last spawns at about 0.4s and destruction happens at about 0.5s.
                yield return new WaitForSeconds(emitDelay);

            }

            if (destroyAfterEmit)
            {
                Object.Destroy(gameObject);
            }
        }
    }
}
