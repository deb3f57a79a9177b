/*
 * Pooled wrapper around a ParticleSystem on the same object. Spawning activates it.
 * PlayParticleSystemOnce starts the system, adds up frame time until the main duration passes,
 * then stops it. It then returns it to the pool, deactivating it and moving it back under the pool
 * transform. The destroy token, cached in Awake, ends the wait early if the object is destroyed.
 */
using ZenleVia.ObjectPools;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Events;

namespace ZenleVia
{
    public class ParticleController : NSMonoBehaviour, IPoolable
    {
        private ParticleSystem particleSystem;
        private CancellationToken cancellationToken;

        public GameObject GameObject => gameObject;
        public Transform PoolTransform { get; private set; }
        public event UnityAction<IPoolable> OnSpawned;
        public event UnityAction<IPoolable> OnReturnedToPool;

        private void Awake()
        {
            cancellationToken = destroyCancellationToken;
            particleSystem = GetComponent<ParticleSystem>();
        }

        public void OnAddToPool(Transform poolParent)
        {
            PoolTransform = poolParent;
            gameObject.SetActive(false);
            ResetTransform();
        }
        public void OnSpawn()
        {
            gameObject.SetActive(true);
            OnSpawned?.Invoke(this);
        }
        public void ReturnToPool()
        {
            OnReturnedToPool?.Invoke(this);
            GameObject.SetActive(false);
            transform.parent = PoolTransform;
            ResetTransform();

            if (particleSystem != null)
            {
                particleSystem.Stop();
            }
        }

        public void PlayParticleSystem()
        {
            particleSystem.Play();
        }
        /// <summary>
        /// Being async void, this cannot be awaited by callers, and it returns to them at the first
        /// yield.
        /// </summary>
        public async void PlayParticleSystemOnce()
        {
            await PlayParticleSystemAsync();
        }
        private async Task PlayParticleSystemAsync()
        {
            // An inactive object is neither played nor returned to the pool.
            if (!isActiveAndEnabled)
            {
                return;
            }

            particleSystem.Play();
            float duration = particleSystem.main.duration;
            float elapsed = 0;
            // Time is added once per yielded pass, so a 1.5 second duration at 60 frames per
            // second takes about 90 passes.
            while (elapsed < duration && !cancellationToken.IsCancellationRequested)
            {
                elapsed += Time.deltaTime;
                await Task.Yield();
            }

            if (!cancellationToken.IsCancellationRequested)
            {
                particleSystem.Stop();
            }

            // Unity's overloaded null check is false once the object is destroyed, so a destroyed
            // controller skips ReturnToPool.
            if (this != null)
            {
                ReturnToPool();
            }
        }
    }
}
