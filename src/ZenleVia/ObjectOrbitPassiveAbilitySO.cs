/*
 * Passive ability that spawns a ring of objects around its character, moves them in a circle every
 * frame, and hurts any Character whose collider they touch. OnStart records the character, builds
 * the orbiters and hooks Update into the forwarded frame update. OnEnd unhooks Update and destroys
 * the orbiters. The orbiters and lineRenderers lists stay index-aligned, and each line runs from
 * the character to its orbiter.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace ZenleVia
{
    [CreateAssetMenu(menuName = "Gameplay/Passive Abilities/Object Orbit", fileName = "new Object Orbit")]
    public class ObjectOrbitPassiveAbilitySO : DamagePassiveAbilitySO
    {
        [Header("Settings")]
        [SerializeField] private GameObject prefab;
        [SerializeField] private int objectAmount = 2;
        [SerializeField] private float orbitRadius = 5;
        [SerializeField] private float orbitSpeed = 50;

        [Header("Line Renderer Settings")]
        [SerializeField] private Gradient lineRendererGradient;
        [SerializeField] private AnimationCurve lineRendererWidthCurve;

        private readonly List<GameObject> orbiters = new();
        private readonly List<LineRenderer> lineRenderers = new();
        private Transform characterTransform;

        public override void OnStart(Character character)
        {
            base.OnStart(character);

            characterTransform = character.transform;
            InstantiateOrbiters();
            UnityMessageForwarder.OnUpdate.AddListener(Update);
        }

        public override void OnEnd()
        {
            base.OnEnd();

            UnityMessageForwarder.OnUpdate.RemoveListener(Update);
            characterTransform = null;

            List<GameObject> tempOrbiters = new(orbiters);

            foreach (GameObject orbiter in tempOrbiters)
            {
                Destroy(orbiter);
            }

            // Both lists are emptied after the destruction, so a later OnStart rebuilds the ring
            // from nothing.
            orbiters.Clear();
            lineRenderers.Clear();
        }

        private void Update()
        {
            // Orbiters are spread evenly. With objectAmount 2 the step is 180 degrees, so they sit
            // at 0 and π radians, on opposite sides.
            float angleStep = 360f / objectAmount;

            for (int i = 0; i < orbiters.Count; i++)
            {
                float angle = i * angleStep;
                angle *= Mathf.Deg2Rad;

                GameObject orbiter = orbiters[i];
                LineRenderer lineRenderer = lineRenderers[i];

                // The time offset is added to the angle in radians, so orbitSpeed 50 turns each
                // orbiter 50 radians per second. All orbiters share the offset, which keeps their
                // spacing.
                float time = Time.time * orbitSpeed;
                Vector2 orbitPos = new Vector2(Mathf.Cos(angle + time), Mathf.Sin(angle + time)) * orbitRadius;

                // Only the character's x and y are used, so each orbiter is placed at z 0 in world
                // space.
                orbiter.transform.position = (Vector2)characterTransform.position + orbitPos;
                lineRenderer.SetPosition(0, characterTransform.position);
                lineRenderer.SetPosition(1, orbiter.transform.position);
            }
        }

        public void InstantiateOrbiters()
        {
            // Orbiters from an earlier call are destroyed first, so calling this again replaces
            // the ring instead of adding to it.
            foreach (GameObject orbiter in orbiters)
            {
                Destroy(orbiter);
            }

            // With objectAmount 0 the step is infinite, but the loop below never runs and no
            // orbiters are made.
            float angleStep = 360f / objectAmount;
            orbiters.Clear();
            lineRenderers.Clear();

            for (int i = 0; i < objectAmount; i++)
            {
                float angle = i * angleStep;
                angle *= Mathf.Deg2Rad;

                Vector2 newPos = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle));
                newPos *= orbitRadius;

                // Orbiters are parented to the character, and Update sets their world position
                // each frame after this.
                GameObject orbiter = Instantiate(prefab, newPos, Quaternion.identity, characterTransform);
                // The prefab must carry a LineRenderer and an OnTriggerEnterEventBroadcaster,
                // because both are used here without checks.
                LineRenderer lineRenderer = orbiter.GetComponent<LineRenderer>();
                lineRenderer.colorGradient = lineRendererGradient;
                lineRenderer.widthCurve = lineRendererWidthCurve;

                orbiters.Add(orbiter);
                lineRenderers.Add(lineRenderer);

                OnTriggerEnterEventBroadcaster collisionHandler = orbiter.GetComponent<OnTriggerEnterEventBroadcaster>();
                collisionHandler.OnTriggerEntered += HandleTriggerEntered;
            }
        }

        private void HandleTriggerEntered(Collider2D col)
        {
            // Only colliders whose own GameObject has a Character are affected. Each hit applies
            // the status effect first and then deals baseDamage.
            if (col.transform.TryGetComponent(out Character character))
            {
                ApplyStatusEffect(character);
                DamageCharacter(character, baseDamage);
            }
        }

        public override void Tick()
        {
        }
    }
}
