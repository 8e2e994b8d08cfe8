// Stand-ins for the runtime library that the game's scripts, converted from UnityScript, call
// (UnityScript.Lang.Array), and for the Standard Assets' Water script.
using System.Collections;
using UnityEngine;

namespace UnityScript.Lang
{
    /// UnityScript's growable list: a set past the end fills the gap with null.
    public class Array : IEnumerable
    {
        readonly ArrayList items = new ArrayList();

        public int length => items.Count;
        public int Count => items.Count;
        public object this[int index]
        {
            get => items[index];
            set
            {
                while (items.Count <= index) items.Add(null);
                items[index] = value;
            }
        }
        public void RemoveAt(int index) => items.RemoveAt(index);
        public void Unshift(object value) => items.Insert(0, value);
        public void Clear() => items.Clear();
        public IEnumerator GetEnumerator() => items.GetEnumerator();
        public override string ToString() => string.Join(",", items.ToArray());
    }
}

/// The Standard Assets water: only the refraction mask that the game switches.
public class Water : MonoBehaviour
{
    public LayerMask m_RefractLayers = -1;
}
