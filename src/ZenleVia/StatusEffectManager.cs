/*
 * Shows particles for status effects. On every static OnEffectStarted, it finds the prefab
 * configured for the effect's exact runtime type and spawns a pooled ParticleController at the
 * recipient. The controller is parented to the recipient so it follows, and it stays in
 * effectParticles until that effect's OnFinished returns it to the pool.
 */
using System.Collections.Generic;
using System.Linq;
using ZenleVia.ObjectPools;
using UnityEngine;

namespace ZenleVia
{
    public class StatusEffectManager : NSMonoBehaviour
    {
        [SerializeField] private StatusEffectParticles[] statusEffects;
        private readonly Dictionary<StatusEffect, ParticleController> effectParticles = new Dictionary<StatusEffect, ParticleController>();

        private void OnEnable()
        {
            StatusEffect.OnEffectStarted += HandleStatusEffectStarted;
        }

        private void OnDisable()
        {
            StatusEffect.OnEffectStarted -= HandleStatusEffectStarted;
        }

        private void HandleStatusEffectStarted(StatusEffect statusEffect)
        {
            GameObject particlePrefab = GetEffectParticle(statusEffect);

            // When no type matches, FirstOrDefault on the struct array yields a default entry with
            // a null prefab, which lands here.
            if (particlePrefab == null)
            {
                Logger.LogWarning($"Particle System Prefab for StatusEffect statusEffect was null! Make sure it's assigned in the inspector", this);
                return;
            }
            
            Vector2 spawnPos = statusEffect.Recipient.GameObject.transform.position;

            if (ObjectPoolUtilities.TrySpawnPoolable(particlePrefab, out ParticleController instance, spawnPos))
            {
                instance.PlayParticleSystem();
                instance.transform.parent = statusEffect.Recipient.GameObject.transform;
                effectParticles[statusEffect] = instance;
                // Subscribing only after a successful spawn means the finish handler always finds
                // its entry in effectParticles.
                statusEffect.OnFinished += HandleStatusEffectFinished;
            }
        }

        private void HandleStatusEffectFinished(StatusEffect statusEffect)
        {
            effectParticles[statusEffect].ReturnToPool();
            effectParticles.Remove(statusEffect);
            statusEffect.OnFinished -= HandleStatusEffectFinished;
        }

        private GameObject GetEffectParticle(StatusEffect statusEffect)
        {
            return statusEffects.FirstOrDefault(s => statusEffect.GetType() == s.StatusEffect.GetType()).ParticlePrefab;
        }
    }

    [System.Serializable]
    public struct StatusEffectParticles
    {
        public StatusEffect StatusEffect => statusEffect;
        /// <summary>
        /// Only this instance's runtime type is used, to match started effects.
        /// </summary>
        [SerializeReference] private StatusEffect statusEffect;
        public GameObject ParticlePrefab => particlePrefab;
        [SerializeField] private GameObject particlePrefab;
    }
}
