/*
 * Copies an array or a List into a new List<T>; T is given on the class, as in
 * CollectionGenericEx<int>.ToList(array).
 */
using System.Collections.Generic;

namespace ObmeRix
{
    public static class CollectionGenericEx<T>
    {
        public static List<T> ToList(T[] array)
        {
            List<T> resutlList = new List<T>();
            resutlList.AddRange(array);

            return resutlList;
        }

        /// <summary>
        /// Shallow copy: reference-type elements are shared with the source list, and a null list
        /// throws at Count.
        /// </summary>
        public static List<T> Clone(List<T> collectionList)
        {
            List<T> resutlList = new List<T>();
            for (int i = 0; i < collectionList.Count; i++)
            {
                resutlList.Add(collectionList[i]);
            }

            return resutlList;
        }
    }
}
