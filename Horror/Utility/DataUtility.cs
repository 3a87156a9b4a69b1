/*
 * Completes a collection keyed by enum values. ReestablishEnumeratedElements keeps one non-null
 * item per enum key and builds an item for every enum value missing from the data. Duplicates are
 * detected with the local EqualityComparer, which turns two delegates into an IEqualityComparer
 * and here compares and hashes items by their selected key.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Horror.Utility
{
    public static class DataUtility
    {
        /// <summary>
        /// Переопределяет опциональные элементы данных. Нужен для случаев, когда набор данных
        /// должен содержать каждое значение enumerated перечисления. Если такого значения в
        /// наборе данных нету, то оно создается функцией-билдером.
        /// </summary>
        /// <param name="data">Данные в виде хранимых элементов</param>
        /// <param name="enumSelector">Функция для выбора идентификатора из данных</param>
        /// <param name="builderFunction">Функция для создания нового элемента для отсутствующего значения</param>
        /// 
        /// <returns>Полноценный набор данных</returns>
        /// 
        /// <exception cref="ArgumentException">If TEnum is not <see cref="Enum"/></exception>
        /// <exception cref="ArgumentNullException">
        /// If <paramref name="builderFunction"/> is null or
        /// <paramref name="data"/> is null
        /// </exception>
        public static List<TItem> ReestablishEnumeratedElements<TEnum, TItem>(
            IEnumerable<TItem> data,
            Func<TItem, TEnum> enumSelector,
            Func<TEnum, TItem> builderFunction)
            where TEnum : struct, IConvertible
        {
            // The constraint admits any IConvertible struct, such as int, so this runtime check
            // rejects non-enum types before any work is done.
            EnumValidator<TEnum>();
            NullValidator(builderFunction);
            NullValidator(data);

            // Inside Horror.Utility this name resolves to the delegate-based class below, not the
            // framework's EqualityComparer<T>. Items count as equal when their enum keys are
            // equal.
            EqualityComparer<TItem> equalityComparer = new EqualityComparer<TItem>(
                (x, y) => enumSelector(x).Equals(enumSelector(y)),
                x => enumSelector(x).GetHashCode());

            // Nulls are removed first because the comparer calls enumSelector on every item.
            data = data.Where(item => !(item is null));
            // Distinct keeps the first item for each key, in input order.
            data = data.Distinct(equalityComparer);

            List<TItem> result = data.ToList();
            
            IEnumerable<TEnum> enumValues = Enum.GetValues(typeof(TEnum)).Cast<TEnum>();
            IEnumerable<TEnum> missingValues = enumValues.Except(result.Select(item => enumSelector(item)));

            foreach (TEnum item in missingValues)
            {
                // Built items are appended after the kept ones, in Enum.GetValues order. For enum
                // { A, B, C } and data [a1, null, a2, c1], where a1 and a2 share key A, the result
                // is [a1, c1, built B].
                result.Add(builderFunction(item));
            }
            
            return result;
        }

        private static void EnumValidator<T>()
        {
            if (!typeof(T).IsEnum)
            {
                throw new ArgumentException($"{nameof(T)} must be an enumerated type");
            }
        }
        
        private static void NullValidator<T>(T obj)
        {
            if (obj is null)
            {
                throw new ArgumentNullException($"{nameof(obj)} must be defined");
            }
        }
    }

    /// <summary>
    /// Adapts a pair of delegates to IEqualityComparer&lt;T&gt;. The hash delegate must give equal
    /// codes to items the comparer calls equal, or hash-based callers such as Distinct miss
    /// duplicates.
    /// </summary>
    public class EqualityComparer<T> : IEqualityComparer<T>
    {
        public delegate bool Comparer(T a, T b);
        
        public delegate int HashCodeGetter(T a);

        private Comparer m_Comparer;
        private HashCodeGetter m_HashCodeGetter;

        public EqualityComparer(Comparer comparer, HashCodeGetter hashCodeGetter)
        {
            if (comparer is null)
            {
                throw new ArgumentNullException(nameof(comparer));
            }
            
            if (hashCodeGetter is null)
            {
                throw new ArgumentNullException(nameof(hashCodeGetter));
            }
            
            m_Comparer = comparer;
            m_HashCodeGetter = hashCodeGetter;
        }

        public bool Equals(T x, T y)
        {
            return m_Comparer(x, y);
        }

        public int GetHashCode(T obj)
        {
            return m_HashCodeGetter(obj);
        }
    }
}
