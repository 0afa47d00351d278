// Stand-in for the Unity Input System package (InputAction, InputActionReference and the device
// controls behind them); written for this project's stand-in, not its code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.InputSystem
{
    public enum InputActionType { Value, Button, PassThrough }

    public class InputAction
    {
        internal static readonly List<InputAction> all = new List<InputAction>();
        private int performedFrame = int.MinValue;
        public string name { get; }
        public string bindingPath { get; }
        public bool enabled { get; private set; }

        public event Action<CallbackContext> performed;
        public event Action<CallbackContext> canceled;

        /// <summary>
        /// The type argument is dropped, so every action acts as a Value action, firing performed
        /// on each non-zero value and canceled on the return to zero; Unity's Button actions fire
        /// performed once per press.
        /// </summary>
        public InputAction(string name = null, InputActionType type = InputActionType.Value, string binding = null)
        {
            this.name = name;
            bindingPath = binding;
            all.Add(this);
        }

        public void Enable() => enabled = true;
        public void Disable() => enabled = false;

        /// <summary>True in the frame after the one in which it was performed.</summary>
        public bool triggered => enabled && performedFrame == Time.frameCount - 1;

        public T ReadValue<T>() where T : struct => enabled ? InputSystem.Convert<T>(InputSystem.Value(bindingPath)) : default;

        internal void Set(Vector2 value, Vector2 previous)
        {
            if (!enabled) return;
            if (value != Vector2.zero)
            {
                performedFrame = Time.frameCount;
                performed?.Invoke(new CallbackContext(value));
            }
            else if (previous != Vector2.zero) canceled?.Invoke(new CallbackContext(value));
        }

        public struct CallbackContext
        {
            private readonly Vector2 value;
            internal CallbackContext(Vector2 value) { this.value = value; }
            public T ReadValue<T>() where T : struct => InputSystem.Convert<T>(value);
        }
    }

    public class InputActionReference : ScriptableObject
    {
        public InputAction action { get; private set; }

        public static InputActionReference Create(InputAction action)
        {
            InputActionReference reference = CreateInstance<InputActionReference>();
            reference.action = action;
            return reference;
        }
    }

    /// <summary>The devices: each control path holds a value until it is set again.</summary>
    public static class InputSystem
    {
        private static readonly Dictionary<string, Vector2> controls = new Dictionary<string, Vector2>();

        internal static Vector2 Value(string path) => path != null && controls.TryGetValue(path, out Vector2 v) ? v : Vector2.zero;

        public static void SetControl(string path, Vector2 value)
        {
            Vector2 previous = Value(path);
            controls[path] = value;
            foreach (InputAction action in InputAction.all.Where(a => a.bindingPath == path).ToList()) action.Set(value, previous);
        }

        /// <summary>
        /// Gives x for float and default for any type other than Vector2 or float; Unity's
        /// ReadValue throws when the type does not match the control's value type.
        /// </summary>
        internal static T Convert<T>(Vector2 value) where T : struct
        {
            if (typeof(T) == typeof(Vector2)) return (T)(object)value;
            if (typeof(T) == typeof(float)) return (T)(object)value.x;
            return default;
        }
    }
}
