/*
 * Drives an Animator from a list of parameter calls set up in the inspector. Each entry names a
 * parameter and its type, CallByIndex applies that entry's stored value, and CallByName finds the
 * entry by name first.
 */
using System;
using UnityEngine;


public class AnimatorParameterController : MonoBehaviour
{
    [SerializeField] private Animator animator;
    public enum ParameterType { Trigger, Bool, Int, Float }

    [Serializable]
    public class ParameterCall
    {
        public string name;
        public ParameterType type;

        public bool boolValue;
        public int intValue;
        public float floatValue;

        public bool useLayer;
        public int layerIndex;

        [HideInInspector] public bool foldout = true;
    }

    [Header("Defined Animator Parameters")]
    public ParameterCall[] parameters;

    public void CallByIndex(int index)
    {
        // An out-of-range index or a missing animator is ignored without any message.
        if (!animator || index < 0 || index >= parameters.Length) return;

        var call = parameters[index];
        // A trigger entry with useLayer set plays its name as a state on layerIndex instead of
        // setting a trigger, so for such entries the name must be a state name.
        if (call.type == ParameterType.Trigger && call.useLayer)
        {
            animator.Play(call.name, call.layerIndex);
            return;
        }

        switch (call.type)
        {
            case ParameterType.Trigger: animator.SetTrigger(call.name); break;
            case ParameterType.Bool: animator.SetBool(call.name, call.boolValue); break;
            case ParameterType.Int: animator.SetInteger(call.name, call.intValue); break;
            case ParameterType.Float: animator.SetFloat(call.name, call.floatValue); break;
        }
    }

    public void CallByName(string parameterName)
    {
        // This is a linear search: with duplicate names only the first entry runs, and an unknown
        // name does nothing.
        for (int i = 0; i < parameters.Length; i++)
        {
            if (parameters[i].name == parameterName)
            {
                CallByIndex(i);
                break;
            }
        }
    }

    public void ResetTrigger(string triggerName)
    {
        if (animator)
            animator.ResetTrigger(triggerName);
    }

    public Animator GetAnimator()
    {
        return animator;
    }

    public void SetAnimator(Animator ani)
    {
        animator = ani;
    }
}
