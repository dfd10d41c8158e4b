// Stand-in for UnityScript's dynamic array (UnityScript.Lang.Array): Push, length, the indexer and
// RemoveAt over a plain list.
using System.Collections.Generic;

namespace UnityScript.Lang
{
    public class Array
    {
        readonly List<object> items = new List<object>();
        public int length => items.Count;
        public object this[int index] { get => items[index]; set => items[index] = value; }
        public void Push(object item) => items.Add(item);
        public void RemoveAt(int index) => items.RemoveAt(index);
    }
}
