// Engine stand-in: legacy input read from state the host feeds through SetKey, SetMouseButton and SetMousePosition.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> downThisFrame = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; private set; }

        public static bool GetKeyDown(KeyCode key)
        {
            return downThisFrame.Contains(key);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return downThisFrame.Contains(KeyCode.Mouse0 + button);
        }

        public static float GetAxis(string axisName)
        {
            switch (axisName)
            {
                case "Horizontal":
                    return Axis(KeyCode.D, KeyCode.RightArrow, KeyCode.A, KeyCode.LeftArrow);
                case "Vertical":
                    return Axis(KeyCode.W, KeyCode.UpArrow, KeyCode.S, KeyCode.DownArrow);
                default:
                    throw new ArgumentException("Input Axis " + axisName + " is not setup.");
            }
        }

        // Host feed (stand-in only): a key goes down or up; GetKeyDown is true until the frame ends.
        public static void SetKey(KeyCode key, bool down)
        {
            if (down && held.Add(key))
            {
                downThisFrame.Add(key);
            }
            else if (!down)
            {
                held.Remove(key);
            }
        }

        // Host feed (stand-in only): button 0 is the left mouse button.
        public static void SetMouseButton(int button, bool down)
        {
            SetKey(KeyCode.Mouse0 + button, down);
        }

        // Host feed (stand-in only): the cursor in screen pixels.
        public static void SetMousePosition(Vector3 position)
        {
            mousePosition = position;
        }

        internal static void EndFrame()
        {
            downThisFrame.Clear();
        }

        internal static void ResetState()
        {
            held.Clear();
            downThisFrame.Clear();
            mousePosition = default;
        }

        private static float Axis(KeyCode positive, KeyCode positiveAlt, KeyCode negative, KeyCode negativeAlt)
        {
            float value = 0f;
            if (held.Contains(positive) || held.Contains(positiveAlt))
            {
                value += 1f;
            }
            if (held.Contains(negative) || held.Contains(negativeAlt))
            {
                value -= 1f;
            }
            return value;
        }
    }
}
