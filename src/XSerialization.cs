/*
 * Serializable wrapper that gives Unity a field holding a List<T>. ToList hands back that same
 * list, not a copy. Both serialization callbacks are empty, so the list is stored and restored
 * exactly as Unity serializes it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace ObmeRix
{
    [Serializable]
    public class XSerialization<T> : ISerializationCallbackReceiver
    {
        [SerializeField]
        private List<T> list;

        public List<T> ToList()
        {
            return this.list;
        }

        public XSerialization(List<T> list)
        {
            this.list = list;
        }

        public void OnBeforeSerialize()
        {
        }

        public void OnAfterDeserialize()
        {
        }
    }
}
