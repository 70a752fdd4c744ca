/*
 * Collection helpers built around Apply, which runs a callback for each item, or in the Func
 * overload until the callback returns ApplyAction.Break. ToDelimited builds on Apply, and
 * ToObservableCollection builds on AddRange. The remaining methods wrap IList, ICollection and
 * LINQ operations: in-place replacement, predicate search, add-if-missing, and an
 * order-independent comparison of string collections.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;

namespace Intel.FlexServices.Components.Extensions
{
    public static class IEnumerableExtensions
    {
        public static string ToDelimited<TSource>(
            this IEnumerable<TSource> items, string deliminator)
        {
            var delimitedString = new StringBuilder();
            var isFirst = true;
            // The lambda captures isFirst, so the delimiter goes only before the second and later
            // items: {1,2,3} with ", " gives "1, 2, 3", and an empty source gives "".
            items.Apply(item =>
            {
                var value = item.ToString();
                if (isFirst)
                {
                    isFirst = false;
                    delimitedString.Append(value);
                }
                else
                {
                    delimitedString.AppendFormat("{0}{1}", deliminator, value);
                }
            });
            return delimitedString.ToString();
        }

        public static void AddRange<TSource>(this ObservableCollection<TSource> collection,
                                                     IEnumerable<TSource> items)
        {
            
            // Items are added one by one, so an ObservableCollection raises one CollectionChanged
            // event per item.
            foreach (var item in items)
            {
                collection.Add(item);
            }
        }

        public static ObservableCollection<TSource> ToObservableCollection<TSource>(this IEnumerable<TSource> items)
        {
            var collection = new ObservableCollection<TSource>();

            // A null source gives an empty collection instead of throwing.
            if (items != null)
            {
                collection.AddRange(items);
            }

            return collection;
        }

        public static void Apply<TSource>(this IEnumerable<TSource> source, Action<TSource> action)
        {
            foreach (var item in source)
            {
                action.Invoke(item);
            }
        }

        public static void Apply<TSource>(this IEnumerable<TSource> source, Func<TSource, ApplyAction> action)
        {
            foreach (var item in source)
            {
                // The callback for the item that returns Break has already run; only the items
                // after it are skipped.
                if (action.Invoke(item) == ApplyAction.Break)
                {
                    return;
                }
            }
        }

        public static void Replace<TSource>(this IList<TSource> source, TSource target, TSource replacement)
        {
            // IndexOf uses the list's equality, so only the first matching element is replaced; a
            // missing target throws rather than appending.
            var index = source.IndexOf(target);

            if (index < 0)
            {
                throw new Exception(Resources.ErrorResources.ReplaceFailedMessageText);
            }

            // Removing and then inserting at the same index keeps the replacement in the target's
            // position. On an ObservableCollection this raises a remove notification and then an
            // add notification.
            source.RemoveAt(index);
            source.Insert(index, replacement);
        }

        public static bool Contains<TSource>(this IEnumerable<TSource> source, Func<TSource, bool> predicate)
        {
            // Returns true at the first item that satisfies predicate, and false for an empty
            // source.
            return source.Any(predicate);
        }

        public static bool AreEqual(this IEnumerable<string> collection1, IEnumerable<string> collection2)
        {
            if (collection1 == null && collection2 == null)
            {
                return true;
            }

            if (collection1 == null && collection2 != null)
            {
                return false;
            }

            if (collection1 != null && collection2 == null)
            {
                return false;
            }

            var list1 = collection1.ToList();
            var list2 = collection2.ToList();

            // Lists of different lengths fail here without sorting. Equal-length lists are then
            // compared ordinally and case-sensitively, so "A" and "a" differ.
            if (list1.Count() != list2.Count())
            {
                return false;
            }

            // Compares contents regardless of order, duplicates counted, so {a,a,b} differs from
            // {a,b,b}.
            var exactMatch = list1.OrderBy(item => item, StringComparer.Ordinal)
                .SequenceEqual(list2.OrderBy(item => item, StringComparer.Ordinal));
            return exactMatch;
        }

        public static void AddIfNotExists<T>(this ICollection<T> source, T item)
        {
            if (!source.Contains(item))
            {
                source.Add(item);
            }
        }
    }
}
