/*
 * Two sorted dictionaries whose indexers hide the base indexer. Map inserts a fresh TValue when a
 * missing key is read, so a plain lookup can grow it. Map2 redefines only writing: it adds a
 * missing key and overwrites an existing one. Keys in both stay ordered by the comparer given, or
 * by the default one.
 */
using System.Collections.Generic;

namespace RalriZo
{
#pragma warning disable 1591

    /// <summary>
    /// Сортированный словарь, создающий значение при обращении к отсутствующему ключу.
    /// </summary>
    internal class Map<TKey, TValue> : SortedDictionary<TKey, TValue> where TValue : new()
    {
        public Map(IComparer<TKey> Comp)
            : base(Comp)
        {
        }

        public Map()
        {
        }

        public new TValue this[TKey k]
        {
            get
            {
                TValue Val;
                // Reading a missing key inserts and returns a new TValue, e.g. m[5] on an empty
                // map leaves Count at 1; use TryGetValue to test for a key without inserting it.
                if (!TryGetValue(k, out Val))
                {
                    Val = new TValue();
                    Add(k, Val);
                }
                return Val;
            }
            set
            {
                TValue Val;
                if (!TryGetValue(k, out Val))
                {
                    Add(k, value);
                    return;
                }
                base[k] = value;
            }
        }
    }

    /// <summary>
    /// Сортированный словарь с добавлением значения при записи по отсутствующему ключу.
    /// </summary>
    internal class Map2<TKey, TValue> : SortedDictionary<TKey, TValue>
    {
        public new TValue this[TKey k]
        {
            set
            {
                TValue Val;
                if (!TryGetValue(k, out Val))
                {
                    Add(k, value);
                    return;
                }
                base[k] = value;
            }
        }

        public Map2()
        {
        }
    }

#pragma warning restore 1591
}
