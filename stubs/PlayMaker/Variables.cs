// Stand-in for HutongGames.PlayMaker's variables: named values that a state machine's actions read and write.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    public abstract class NamedVariable
    {
        public string Name;
    }

    public class FsmBool : NamedVariable
    {
        public bool Value;
    }

    public class FsmInt : NamedVariable
    {
        public int Value;
    }

    public class FsmString : NamedVariable
    {
        public string Value = string.Empty;
    }

    public class FsmGameObject : NamedVariable
    {
        public GameObject Value;
    }

    public class FsmEnum : NamedVariable
    {
        public Enum Value;
    }

    public class FsmArray : NamedVariable
    {
        public object[] Values = new object[0];

        public void Resize(int newLength)
        {
            Array.Resize(ref Values, newLength);
        }

        public void Set(int index, object value)
        {
            Values[index] = value;
        }
    }

    public enum OwnerDefaultOption
    {
        UseOwner,
        SpecifyGameObject
    }

    // The object an action works on: the state machine's owner, or the given one.
    public class FsmOwnerDefault
    {
        public OwnerDefaultOption OwnerOption;
        public FsmGameObject GameObject = new FsmGameObject();
    }

    public class FsmVariables
    {
        /// <summary>
        /// This stub keeps only bool variables. PlayMaker's FsmVariables also holds float, int,
        /// string, game object and other kinds.
        /// </summary>
        public readonly List<FsmBool> BoolVariables = new List<FsmBool>();

        public FsmBool GetFsmBool(string name)
        {
            return BoolVariables.Find(v => v.Name == name);
        }
    }
}
