using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using GARSALIA.Core;
using GARSALIA.Logging;
using Prism.Commands;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.ViewModels.Base;
using UI.Injection;
using UI.Interfaces.Commands.Base;
using UI.Settings;
using UI.Settings.Base;


namespace UI.BusinessLogic
{
    /// <summary>
    /// General extension methods for collections, copying, commands and value comparison.
    /// </summary>
    public static class ClrExtensions
    {
        /// <summary>
        /// True when the I/O error reports a full disk (Win32 ERROR_HANDLE_DISK_FULL or ERROR_DISK_FULL).
        /// </summary>
        public static bool IsDueToNoDiskSpace(this System.IO.IOException e) => (e.HResult & 0xFFFF) is 39 or 112;

        /// <summary>
        /// A simple logger instance to log content to
        /// </summary>
        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger(nameof(ClrExtensions));

        /// <summary>
        /// Whether a given double value is NaN or Infinity
        /// </summary>
        /// <param name="value">the value to check</param>
        /// <returns>true if something wnet wrong in the value, false otherwise</returns>
        public static bool IsNaNOrInfinity(this double value)
        {
            return double.IsNaN(value) || double.IsInfinity(value);
        }

        /// <summary>
        /// The item to select once current is removed: the next one, else the previous one, else
        /// default when current is missing or alone.
        /// </summary>
        public static T GetNextElementInListIfCurrentRemoved<T>(this IList<T> list, T current)
        {
            var index = list.IndexOf(current);
            if (index < 0 || list.Count < 2)
                return default;
            return list[index < list.Count - 1 ? index + 1 : index - 1];
        }

        /// <summary>
        /// Synchronizes the provided observable so its contents exactly match the same
        /// sequence provided in the enumerable. This includes the ordering of the
        /// enumeration. And removing anything in the one that isn't in the other.
        /// </summary>
        /// <typeparam name="T">the type of objects in the observable and enumerable</typeparam>
        /// <param name="current">the current list of values we want to include</param>
        /// <param name="target">the target list of values that should exist after this method is done</param>
        public static void Synchronize<T>(this SafeObservableCollection<T> current, IList<T> target)
        {
            // Duplicates in the target are dropped, and the loop below walks this distinct list.
            var targetList = target.Cast<object>().Distinct().ToList();

            // removing first
            current.Cast<object>().Except(targetList).ToList().ForEach(o => current.Remove((T)o));
            lock (current.GetLockObject())
            {
                // Each distinct target item is moved or inserted at its target index.
                for (var i = 0; i < targetList.Count; i++)
                {
                    var item = (T)targetList[i];
                    var indexOf = current.IndexOf(item);
                    if (indexOf > -1)
                    {
                        current.Move(indexOf, i);
                    }
                    else
                    {
                        current.Insert(i, item);
                    }
                }
            }
        }

        /// <summary>
        /// Synchronizes the provided list so its contents exactly match the same
        /// sequence provided in the enumerable. This includes the ordering of the
        /// enumeration. And removing anything in the one that isn't in the other.
        /// </summary>
        /// <typeparam name="TType">the type of objects in the list and enumerable</typeparam>
        /// <param name="current">the current list of values we want to include</param>
        /// <param name="target">the target list of values that should exist after this method is done</param>
        public static void Synchronize<TType>(this GarsaliaThreadSafeList<TType> current, IList<TType> target)
        {
            // Duplicates are removed so each item keeps one position, and the loop walks this
            // distinct list.
            var targetList = target.Distinct().ToList();
            current.Except(targetList).ToList().ForEach(c => current.Remove(c));

            for (var i = 0; i < targetList.Count; i++)
            {
                var item = targetList[i];
                var indexOf = -1;
                // The search starts at i because positions before i already hold their final
                // items.
                for (var j = i; j < current.Count; j++)
                {
                    var c = current[j];
                    // A null entry in current never matches, so a null target item is inserted
                    // again each pass.
                    if (c?.Equals(item) ?? false)
                    {
                        indexOf = j;
                        break;
                    }
                }

                // When the item is already at i nothing changes; otherwise it is removed from its
                // later slot and inserted at i.
                if (i != indexOf)
                {
                    if (indexOf != -1)
                    {
                        current.RemoveAt(indexOf);
                    }

                    current.Insert(i, item);
                }
            }
        }

        /// <summary>
        /// Synchronizes the provided list so its contents exactly match the same
        /// sequence provided in the enumerable. This includes the ordering of the
        /// enumeration. And removing anything in the one that isn't in the other.
        /// </summary>
        /// <param name="current">the current list of values we want to include</param>
        /// <param name="target">the target list of values that should exist after this method is done</param>
        public static void Synchronize(this IList current, IList target)
        {
            // An empty target clears everything and skips the distinct and reorder work.
            if (target.Count == 0)
            {
                current.Clear();
                return;
            }

            var targetList = target.Cast<object>().Distinct().ToList();

            // An empty current list is filled in target order with duplicates already removed.
            if (current.Count == 0)
            {
                foreach (var element in targetList)
                {
                    current.Add(element);
                }

                return;
            }

            // removing first
            current.Cast<object>().Except(targetList).ToList().ForEach(o => current.Remove(o));

            for (var i = 0; i < targetList.Count; i++)
            {
                var element = targetList[i];
                var indexOf = -1;
                for (var j = i; j < current.Count; j++)
                {
                    // Matches by value equality, so equal but distinct objects or boxed values
                    // are found.
                    if (Equals(current[j], element))
                    {
                        indexOf = j;
                        break;
                    }
                }

                if (i != indexOf)
                {
                    if (indexOf != -1)
                    {
                        current.RemoveAt(indexOf);
                    }

                    current.Insert(i, element);
                }
            }
        }

        /// <summary>
        /// Given an instance, see if it contains a copy constructor and make a copy that way,
        /// if not, try to use standard reflection to make a copy.
        /// </summary>
        /// <typeparam name="TType">the type of the object to make a copy of</typeparam>
        /// <param name="instance">the object to make a copy of</param>
        /// <param name="args">the additional arguments to pass into the copy constructor</param>
        /// <returns>a copy of the instanced provided</returns>
        public static TType? MakeCopyEx<TType>(this TType instance, params object[] args) where TType : class
        {
            if (instance is null)
            {
                return null;
            }

            var argumentList = new List<object>(args);
            // The instance goes first in the argument list, so a copy constructor must take the
            // source object as its first parameter.
            argumentList.Insert(0, instance);

            // Get the type of the Ctor which was decorated with CopyConstructorAttribute
            var type = instance.GetType();
            // Only the first constructor marked with CopyConstructorAttribute is used.
            var constructor = type.GetConstructors().FirstOrDefault(c => c.GetCustomAttribute<CopyConstructorAttribute>() != null);

            // If it is null then it means the copy constructor is not yet defined
            if (constructor != null)
            {
                try
                {
                    // Got the Ctor - Get the Uninitialized instance
                    var instanceCopy = FormatterServices.GetUninitializedObject(type);
                    constructor.Invoke(instanceCopy, argumentList.ToArray());
                    return instanceCopy as TType;
                }
                catch (Exception e)
                {
                    // A failure in the marked constructor is logged and gives null instead of
                    // trying the fallback.
                    logger.Error("Unable to make a copy with the designated ctor", e);
                    return null;
                }
            }

            // If it is null then it means the copy constructor is not yet defined, use standard reflection instead
            return Activator.CreateInstance(instance.GetType(), argumentList.ToArray()) as TType;
        }

        /// <summary>
        /// Given an attempt to raise the can execute changed method on the
        /// command, but do it on the UI
        /// </summary>
        /// <param name="cmd">the command to force the update on</param>
        public static void RaiseCanExecuteChangedOnUi(this DelegateCommand cmd)
        {
            if (cmd is null)
            {
                return;
            }

            // Queued on the dispatcher, so it does nothing when no container or dispatcher is
            // registered and returns before the command is updated.
            IoC.Current?.Container.GetInstance<IDispatcher>()?.BeginInvoke(cmd.RaiseCanExecuteChanged);
        }

        /// <summary>
        /// Given an attempt to raise the can execute changed method on the
        /// command, but do it on the UI
        /// </summary>
        /// <param name="cmd">the command to force the update on</param>
        public static void RaiseCanExecuteChangedOnUi<TArg>(this AsyncDelegateCommand<TArg> cmd)
        {
            IoC.Current?.Container.GetInstance<IDispatcher>()?.BeginInvoke(() => cmd?.RaiseCanExecuteChanged());
        }

        /// <summary>
        /// Given an attempt to raise the can execute changed method on the
        /// command, but do it on the UI
        /// </summary>
        /// <param name="cmd">the command to force the update on</param>
        public static void RaiseCanExecuteChangedOnUi<TArg>(this IAsyncCommand<TArg> cmd)
        {
            IoC.Current?.Container.GetInstance<IDispatcher>()?.BeginInvoke(() => cmd?.RaiseCanExecuteChanged());
        }

        /// <summary>
        /// Executes the action provided on each element of the list
        /// </summary>
        /// <typeparam name="TType">the type of element being executed on</typeparam>
        /// <param name="list">the list to iterate over</param>
        /// <param name="action">the action to take on each item in the list</param>
        public static void ForEach<TType>(this IEnumerable<TType> list, Action<TType> action)
        {
            if (list is null || action is null)
            {
                return;
            }

            foreach (var item in list)
            {
                action(item);
            }
        }

        /// <summary>
        /// Adds every entry to the dictionary; a key already present throws.
        /// </summary>
        public static void AddRange<TKey, TValue, TItem>(this Dictionary<TKey, TValue> dict, IEnumerable<KeyValuePair<TKey, TItem>> toAdd) where TItem : TValue
        {
            foreach (var item in toAdd)
                dict.Add(item.Key, item.Value);
        }

        /// <summary>
        /// Adds all the given objects into the existing collection
        /// </summary>
        /// <typeparam name="TType">the generic type of element being executed on</typeparam>
        /// <param name="list">the list to add to</param>
        /// <param name="toAdd">the items to add into the original list</param>
        public static void AddRange<TType>(this IList<TType> list, IEnumerable<TType> toAdd)
        {
            if (list is null || toAdd is null)
            {
                return;
            }

            foreach (var item in toAdd)
            {
                list.Add(item);
            }
        }

        /// <summary>
        /// Determines if two lists consist of the same elements
        /// </summary>
        /// <typeparam name="TType">the type of element being executed on</typeparam>
        /// <param name="collectionA">the collection on which the method is called</param>
        /// <param name="collectionB">the collection against which to compare the other collection with</param>
        /// <param name="orderMatters">
        /// determines if the order of the elements matters. False means it is just
        /// checking to see if each element in listOne is in listTwo
        /// </param>
        /// <param name="optionalEqualityComparer">Defaults to null which will use the functionality of Equals operator.</param>
        /// <returns>true if the lists are equal by the measurement, false if not</returns>
        public static bool CollectionsMatch<TType>(this IList<TType> collectionA, IList<TType> collectionB, bool orderMatters = false, IEqualityComparer<TType>? optionalEqualityComparer = null)
        {
            // Two null collections count as equal length and go on to be compared; one null
            // against an empty or non-empty list fails here.
            if (collectionA?.Count != collectionB?.Count)
            {
                return false;
            }

            var equalityComparer = optionalEqualityComparer ?? EqualityComparer<TType>.Default;

            if (orderMatters)
            {
                return CompareCollectionElementsSequentially(collectionA, collectionB, equalityComparer);
            }

            return CollectionsShareAllElements(collectionA, collectionB, equalityComparer);
        }

        private static bool CompareCollectionElementsSequentially<TType>(IList<TType> collectionA,
                                                                         IList<TType> collectionB,
                                                                         IEqualityComparer<TType> equalityComparer)
        {
            for (var i = 0; i < collectionA.Count; i++)
            {
                var element = collectionA[i];
                var other = collectionB[i];
                if (!equalityComparer.Equals(element, other))
                {
                    return false;
                }
            }

            return true;
        }

        private static bool CollectionsShareAllElements<TType>(IList<TType> collectionA,
                                                               IList<TType> collectionB,
                                                               IEqualityComparer<TType> equalityComparer)
        {
            // Checks only that every element of A appears somewhere in B, so with equal counts
            // [1,1,2] and [1,2,2] still match.
            return collectionA.All(elementA => collectionB.Any(elementB => equalityComparer.Equals(elementA, elementB)));
        }

        /// <summary>
        /// Determines whether two collections contain the exact same elements
        /// </summary>
        /// <typeparam name="T">The type of elements in the collection</typeparam>
        /// <param name="instance">The collection on which the method is called.</param>
        /// <param name="other">The collection against which to compare the other collection.</param>
        /// <returns>True if the collections are the same, false otherwise</returns>
        public static bool ShareSameElements<T>(this IEnumerable<T> instance, IEnumerable<T> other)
        {
            if (other is null || instance is null)
            {
                return false;
            }

            // Uses set difference, so duplicates and counts are ignored; [1,1,2] and [1,2] share
            // the same elements.
            var originalNotOther = instance.Except(other).ToList();
            var otherNotOriginal = other.Except(instance).ToList();

            return originalNotOther.Count == 0 && otherNotOriginal.Count == 0;
        }

        /// <summary>
        /// Returns elements of the first not in the second, then those of the second not in the
        /// first; duplicates are kept.
        /// </summary>
        public static List<T> FindMismatchedElements<T>(this IEnumerable<T> instance, IEnumerable<T> other)
        {
            var returnValue = new List<T>();
            if (other is null || instance is null)
            {
                return returnValue;
            }

            var originalList = instance.ToList();
            var otherList = other.ToList();

            returnValue.AddRange(FindMissingElements(originalList, otherList));
            returnValue.AddRange(FindMissingElements(otherList, originalList));
            return returnValue;
        }

        public static List<T> FindMissingElements<T>(this IEnumerable<T> instance, IEnumerable<T> other, Func<T, T, bool>? equalsCheck = null)
        {
            var returnValue = new List<T>();
            if (other is null || instance is null)
            {
                return returnValue;
            }

            var originalList = instance.ToList();
            var otherList = other.ToList();

            if (equalsCheck is not null)
            {
                // The custom check is called with the other list's element first and this list's
                // element second.
                returnValue.AddRange(originalList.Where(element => !otherList.Any(e => equalsCheck(e, element))));
            }
            else
            {
                returnValue.AddRange(originalList.Where(element => !otherList.Contains(element)));
            }

            return returnValue;
        }

        /// <summary>
        /// Reorders the specified collection using the move method based off the provided list
        /// </summary>
        /// <typeparam name="TType">The type of data in the collection</typeparam>
        /// <param name="collection">The collection to reorder</param>
        /// <param name="orderedList">The list specifying the order to use</param>
        /// <param name="equalsCheck">The optional comparer</param>
        /// <exception cref="InvalidOperationException">When the two collections are not the same length</exception>
        public static void ReorderSafeObservableUsingMoveMethod<TType>(this SafeObservableCollection<TType> collection,
                                                                       List<TType> orderedList,
                                                                       Func<TType, TType, bool>? equalsCheck = null)
        where TType : class
        {
            var areEqual = equalsCheck ?? ((item1, item2) => EqualityComparer<TType>.Default.Equals(item1, item2));
            // Counts must match so every ordered item has a slot; an item with no match gives
            // IndexOf -1 and Move then fails.
            if (collection.Count != orderedList.Count)
            {
                throw new InvalidOperationException();
            }

            lock (collection.GetLockObject())
            {
                for (var i = 0; i < orderedList.Count; i++)
                {
                    var orderedItem = orderedList[i];
                    // With duplicate matches FirstOrDefault always finds the first one, which may
                    // already have been placed earlier.
                    var colItem = collection.FirstOrDefault(c => areEqual(c, orderedItem));
                    var indexOf = collection.IndexOf(colItem!);
                    collection.Move(indexOf, i);
                }
            }
        }

        /// <summary>
        /// Overwrites the original instance with the properties of the given object provided
        /// </summary>
        /// <typeparam name="TOriginal">The Type of the original object</typeparam>
        /// <typeparam name="TOther">The Type of the other instance</typeparam>
        /// <param name="original">The object we want to overwrite with new information</param>
        /// <param name="other">The object that we want to overwrite the original with in terms of properties</param>
        /// <param name="onlyProperties">Whether to override just the properties or also the fields. False signifies both properties and fields</param>
        /// <returns>The number of values overwritten</returns>
        public static int Overwrite<TOriginal, TOther>(this TOriginal original, TOther other, bool onlyProperties = true)
        where TOriginal : class
        where TOther : class
        {
            var numOfValuesChanges = 0;

            // The same reference, or either side null, counts as zero values written.
            if (original == other)
            {
                return 0;
            }

            if (other is null || original is null)
            {
                return 0;
            }

            var originalProperties = ReflectionHelper.GetProperties(original).Where(p => p.CanWrite && p.CanRead).OrderBy(p => p.Name).ToList();          // destination
            var otherProperties = ReflectionHelper.GetProperties(other).Where(p => p.CanWrite && p.CanRead).OrderBy(p => p.Name).ToList();                // Source

            foreach (var property in originalProperties)
            {
                var otherProperty = otherProperties.FirstOrDefault(o => o.Name == property.Name);
                // Only same-named members with the exact same type are copied; a nullable and a
                // non-nullable type of the same kind are skipped.
                if (otherProperty is null || otherProperty.PropertyType != property.PropertyType)
                {
                    continue;
                }

                var value = otherProperty.GetValue(other); // Get value from Source
                property.SetValue(original, value);        // Set the value
                // Counts every value written, even if it already equalled the target's value.
                numOfValuesChanges++;
            }

            if (onlyProperties)
            {
                return numOfValuesChanges;
            }

            // Public fields are copied only when onlyProperties is false.
            var originalFields = ReflectionHelper.GetFields(original).Where(f => f.IsPublic).OrderBy(f => f.Name).ToList();
            var otherFields = ReflectionHelper.GetFields(other).Where(f => f.IsPublic).OrderBy(f => f.Name).ToList();

            foreach (var field in originalFields)
            {
                var otherField = otherFields.FirstOrDefault(o => o.Name == field.Name);
                if (otherField is null || otherField.FieldType != field.FieldType)
                {
                    continue;
                }

                var value = otherField.GetValue(other);
                field.SetValue(original, value);
                numOfValuesChanges++;
            }

            return numOfValuesChanges;
        }

        /// <summary>
        /// extension method to test if the given collection is not null and has any elements
        /// </summary>
        /// <typeparam name="T">the type of enumeration being tested</typeparam>
        /// <param name="list">the collection itself</param>
        /// <returns>true if the collection is not null and any conditions are met, false otherwise</returns>
        public static bool IsValidAndNotNull<T>(this IEnumerable<T> list) where T : class
        {
            if (list is null)
            {
                return false;
            }

            if (!list.Any())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Defines the value of a given type from a series of objects
        /// </summary>
        /// <typeparam name="TType">The type to determine what the value is from the objects</typeparam>
        /// <typeparam name="TBuildingType">The type of data being pulled from</typeparam>
        /// <param name="objects">the objects to cycle through</param>
        /// <param name="valueExtractor">The method to pull a specific value from an object</param>
        /// <param name="avoidNull">When processing numbers, N/A and NaN count as the same as null if true</param>
        /// <returns>the value if all of them match, default of the type if they don't</returns>
        public static TType? Define<TType, TBuildingType>(this IEnumerable<TBuildingType> objects, Func<TBuildingType, TType> valueExtractor, bool avoidNull = false)
        {
            if (objects is null || valueExtractor is null)
            {
                return default;
            }

            var list = objects as IList<TBuildingType> ?? objects.ToList();
            if (avoidNull)
            {
                // Nullable numbers and bools with no null entries are unwrapped and compared as
                // plain values, so doubles use the tolerance check.
                if (typeof(TBuildingType) == typeof(double?))
                {
                    if (list.All(o => o is not null))
                    {
                        return (TType)(object)Define(list.OfType<double>(), b => (double)(object)valueExtractor((TBuildingType)(object)b)!, false);
                    }
                }

                if (typeof(TBuildingType) == typeof(int?))
                {
                    if (list.All(o => o is not null))
                    {
                        return (TType)(object)Define(list.OfType<int>(), b => (int)(object)valueExtractor((TBuildingType)(object)b)!, false);
                    }
                }

                if (typeof(TBuildingType) == typeof(ulong?))
                {
                    if (list.All(o => o is not null))
                    {
                        return (TType)(object)Define(list.OfType<ulong>(), b => (ulong)(object)valueExtractor((TBuildingType)(object)b)!, false);
                    }
                }

                if (typeof(TBuildingType) == typeof(bool?))
                {
                    if (list.All(o => o is not null))
                    {
                        return (TType)(object)Define(list.OfType<bool>(), b => (bool)(object)valueExtractor((TBuildingType)(object)b)!, false);
                    }
                }
            }

            // An empty list has no values to agree on, so it gives default without calling the
            // extractor.
            if (list.Count == 0)
            {
                return default;
            }

            var firstValue = valueExtractor(list.FirstOrDefault()!);
            foreach (var item in list.Skip(1))
            {
                if (typeof(TType) == typeof(double) && typeof(TBuildingType) == typeof(double))
                {
                    // Doubles are compared within tolerance rather than exactly, so tiny rounding
                    // differences still count as the same value.
                    if (((double)(object)firstValue!).IsEqualWithinTolerance((double)(object)valueExtractor(item)!, checkForNanDupes: false))
                    {
                        continue;
                    }

                    return default;
                }

                if (typeof(TType) == typeof(double?)
                    && typeof(TBuildingType) == typeof(double?))
                {
                    if (((double?)(object?)firstValue).IsEqualWithinTolerance((double?)(object?)valueExtractor(item)))
                    {
                        continue;
                    }

                    return default;
                }

                // Any other type must match exactly by default equality; the first mismatch
                // returns default.
                if (!EqualityComparer<TType>.Default.Equals(firstValue, valueExtractor(item)))
                {
                    return default;
                }
            }

            return firstValue;
        }

        /// <summary>
        /// A method to define what a value is from a collection of ActualMeasurements
        /// </summary>
        /// <param name="listOfValues">A list of the values to cycle through to determine if they are the same</param>
        /// <returns>the number if they are all the same, NaN if they are different</returns>
        public static double DefineDouble(this IList<double> listOfValues)
        {
            // NaN stands for both an empty list and differing values, so callers cannot tell them
            // apart.
            if (listOfValues is null || !listOfValues.Any())
            {
                return double.NaN;
            }

            var list = listOfValues.ToList();
            var firstValue = list[0];
            for (var i = 1; i < list.Count; i++)
            {
                var number = list[i];
                // Each value is compared against the first, so values can drift by up to the
                // tolerance from it without failing.
                if (!number.IsEqualWithinTolerance(firstValue, checkForNanDupes: false))
                {
                    // all the values are not equal
                    return double.NaN;
                }
            }

            return firstValue;
        }

        // https://learn.microsoft.com/en-us/dotnet/api/system.math.clamp
        /// <summary>
        /// <para>Constrains <paramref name="val"/> to the range between <paramref name="min"/> and <paramref name="max"/>, inclusively.</para>
        /// </summary>
        /// <param name="val"><para>The value to constrain.</para></param>
        /// <param name="min"><para>The lower bound of the range.</para></param>
        /// <param name="max"><para>The upper bound of the range.</para></param>
        /// <returns><para>The <paramref name="val"/> parameter constrained to the range between <paramref name="min"/> and <paramref name="max"/>, inclusively.</para></returns>
        public static T Clamp<T>(this T val, T min, T max) where T : IComparable<T>
        {
            // Assumes min is not above max; if it is, any value below min returns min even though
            // it exceeds max.
            if (val.CompareTo(min) < 0)
            {
                return min;
            }

            if (val.CompareTo(max) > 0)
            {
                return max;
            }

            return val;
        }
    }
}
