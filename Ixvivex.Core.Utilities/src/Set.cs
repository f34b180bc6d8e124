using System;
using System.ComponentModel;
using System.Reflection;
using System.Text;
using System.Collections.Generic;
using System.Collections;

namespace Ixvivex.Core.Utilities
{
   /// <summary>
   /// An generic and enumerator type independent implementation off  the (pseudo) mathematical concept "Set".It is very Similar to a traditional enumeration with the following advantages over the traditional one.
   /// This implementation supports assignments (of the type Set), addition(+ operator), subtraction(- operator), intersection(* operator), complementation(~ operator),
   ///equality check(Equals method/bool Equals(a,b)/== operator), inequality check(!= operator), union, implicit conversion to string or type to string conversion.
   /// It provides various utility functions like Contains, ContainsExact,Clear, AddAll, Add, Remove, Parse, FromFlaggedEnum, FromRange, Join, Minus, Intersect, Xor, Clone, IsOverlapping (to check
   /// if two sets overlap), IsSubset, IsStrictSubsetOf, IsSupersetOf and IsStrictSupersetOf.
   /// </summary>
   /// <typeparam name="T">The enumerated data type being used</typeparam>
   public class Set<T> : IEnumerable<T>
   {
      #region Protected declarations (2)

      /// <summary>
      /// The enumerated datatype associated with this Set
      /// </summary>
      protected Type m_EnumType;

      /// <summary>
      /// Stores the enumerated values as key-value pair where every key is an unique hash code that applies to the respective enum items
      /// </summary>
      protected SortedDictionary<int, T> m_EnumItems = new SortedDictionary<int, T>();

      #endregion Protected declarations

      #region Public Constructors

      /// <summary>
      /// Default Constructor
      /// </summary>
      public Set()
      {
         //Check for the right type
         if (!(typeof(T).IsEnum))
         {
            // T cannot be constrained to an enum here, so it is checked at run time. The array
            // constructor chains to this one, so every instance passes this check.
            throw new ArgumentException("enum type should be an Enum type but is [{0}]", typeof(T).Name);
         }
         else
         {
            m_EnumType = typeof(T); //store the type
         }
      }

      /// <summary>
      /// Constructor taking in an array of enumerated values.
      /// </summary>
      /// <param name="enumItems">An array of enum values.</param>
      public Set(T[] enumItems)
         : this()
      {
         //the type value in the constructor should always be a simple Enumeration, flagged type enums
         //are detected and throw an exception only when this constructor is called.
         if (Set<T>.IsFlags())
         {
            // Only this constructor rejects a [Flags] type. The parameterless one accepts it, and
            // FromFlaggedEnum relies on that.
            throw new ArgumentException("type is not a simple enumeration, but a simple enumeration is expected", typeof(T).Name);
         }
         m_EnumType = typeof(T); //store the type
         // Add skips values already present, so repeated items in the array give one entry.
         Add(enumItems);       //add the values to the set
      }

      #endregion

      #region Public Properties

      /// <summary>
      /// Returns the number of enumerated items in this set
      /// </summary>
      public int Count
      {
         get
         {
            // Counts distinct keys. Each key comes from the item's GetHashCode, which for an
            // int-based enum is its numeric value.
            return m_EnumItems.Count;
         }
      }


      /// <summary>
      /// raises an exception if the enumeration is null
      /// </summary>
      protected virtual void EnsureEnumParameter(params T[] enumItems)
      {
         // Only the array can be null; its elements are enum values.
         if (enumItems == null)
         {
            throw new ArgumentNullException("enumItems", "enum items should not be null");
         }
      }


      /// <summary>
      /// Returns all the enum items as an array.
      /// </summary>
      public T[] EnumItems
      {
         get
         {
            // Returns a fresh copy in ascending key order, so changing the array does not change
            // the set.
            T[] tempArray = new T[m_EnumItems.Count]; //create a temp array for passing to the function and return it.
            m_EnumItems.Values.CopyTo(tempArray, 0);    //copy the values from the collection to the array.
            return tempArray;
         }
         set
         {
            // Clear runs before Add, so a null value throws only after the old contents are gone,
            // leaving the set empty.
            Clear();        //clear existing contents
            Add(value);   //add the new set of items.
         }
      }
      #endregion

      #region Public Methods

      /// <summary>
      /// Returns true when all the given enumItems are present in this set
      /// </summary>
      /// <param name="enumItems">The enum items being searched for in the Set</param>
      /// <returns>true on success, false otherwise</returns>
      public bool Contains(params T[] enumItems)
      {
         // An empty argument list returns true, because there is nothing to miss.
         EnsureEnumParameter(enumItems);
         bool result = true; //assume that all's well.
         foreach (T enumItem in enumItems)
         {
            // After the first miss, the && skips the remaining lookups, but the loop still runs to
            // the end.
            result = result && m_EnumItems.ContainsKey(enumItem.GetHashCode());//check if the given items exist
         }
         return result;
      }


      /// <summary>
      /// Returns true when all the given enumItems are exactly present in this set
      /// </summary>
      /// <param name="enumItems">The enum items being searched for in the Set</param>
      /// <returns>true on success, false otherwise</returns>
      public bool ContainsExact(params T[] enumItems)
      {
         EnsureEnumParameter(enumItems);
         // The argument's length must equal Count, and every argument must be present.
         return (enumItems.Length == m_EnumItems.Count) && Contains(enumItems);
      }


      /// <summary>
      /// Returns true when the Set is empty,false otherwise.
      /// </summary>
      /// <returns>Returns true when the Set is empty and false otherwise.</returns>
      public bool IsEmpty()
      {
         return m_EnumItems.Count == 0;
      }

      /// <summary>
      /// Adds the given enumItems into the Set
      /// </summary>
      /// <param name="enumItems">The enum items to be added.</param>
      public void Add(params T[] enumItems)
      {
         EnsureEnumParameter(enumItems);
         foreach (T enumItem in enumItems)//loop through all the items and add them.
         {
            // Items already present are skipped without error.
            if (!m_EnumItems.ContainsKey(enumItem.GetHashCode()))
            {
               m_EnumItems.Add(enumItem.GetHashCode(), enumItem);
            }
         }
      }

      /// <summary>
      /// Removes the given enum items from the Set
      /// </summary>
      /// <param name="enumItems">The enum items to be removed</param>
      public void Remove(params T[] enumItems)
      {
         EnsureEnumParameter(enumItems);
         foreach (T enumItem in enumItems)//loop through all the items and remove them
         {
            // Items that are not present are ignored.
            if (m_EnumItems.ContainsKey(enumItem.GetHashCode()))
            {
               m_EnumItems.Remove(enumItem.GetHashCode());
            }
         }
      }

      /// <summary>
      /// Complements the Set (i.e all the contents in the Set are removed and all the items that do not exist are added in addition to a replacement for the default enum (i.e when Complemented the Default enum is assumed to be present in the set)
      /// </summary>
      public void Complement()
      {
         // Toggles every declared value once, also when several names share it. Values outside
         // the declared names are left as they are.
         foreach (object enumItem in new Set<T> { (T[])System.Enum.GetValues(typeof(T)) })//loop through all the items the type supports and each item...
         {
            if (!Contains((T)enumItem))
            {
               Add((T)enumItem);//add the item when not existing
            }
            else
            {
               Remove((T)enumItem);//otherwise remove it
            }
         }
      }

      /// <summary>
      /// Clears the given set
      /// </summary>
      public void Clear()
      {
         m_EnumItems.Clear();
      }

      /// <summary>
      /// Adds all the items related to type T into the Set
      /// </summary>
      public void AddAll()
      {
         foreach (object enumItem in System.Enum.GetValues(typeof(T)))
         {
            // Names that share a value are added once, because the key check skips the second one.
            if ((enumItem.GetType().Equals(typeof(T))) && !m_EnumItems.ContainsKey(enumItem.GetHashCode()))//check if the enum item is valid and doesnt exist in the set
            {
               m_EnumItems.Add(enumItem.GetHashCode(), (T)enumItem); //then add it.
            }
         }

      }
      /// <summary>
      /// Performs a join operation (+ operator)
      /// </summary>
      /// <param name="otherSet">The other Set to perform the join</param>
      /// <returns>a Set object</returns>
      public Set<T> Join(Set<T> otherSet)
      {
         // The collection initializer calls Add once with each array. It uses the parameterless
         // constructor, so it also works for [Flags] types.
         return new Set<T> { EnumItems, otherSet.EnumItems };//use a collection initializer to create a new object and return it
      }
      /// <summary>
      /// Performs a minus operation (- operator)
      /// </summary>
      /// <param name="otherSet">The other Set to perform the minus</param>
      /// <returns>a Set object</returns>
      public Set<T> Minus(Set<T> otherSet)
      {
         // Starts from a copy of this set, so neither operand is modified.
         Set<T> newSet = new Set<T> { EnumItems }; //innitialize the set as a clone to the current
         newSet.Remove(otherSet.EnumItems); //remove all items from the right operand Set
         return newSet;
      }
      /// <summary>
      /// Performs a intersection operation (* operator)
      /// </summary>
      /// <param name="otherSet">The other Set to perform the intersection</param>
      /// <returns>a Set object</returns>
      public Set<T> Intersect(Set<T> otherSet)
      {
         // Iterates a snapshot array of this set; the result holds only items found in both sets.
         Set<T> qualifiedItems = new Set<T>();//blank
         //skip all non-qualifying items.
         foreach (T enumItem in this.EnumItems)//skip all items that don't exist in both the sets
         {
            if (otherSet.Contains(enumItem))
            {
               qualifiedItems.Add(enumItem);
            }
         }
         return qualifiedItems;//return the qualified items as a new Set object
      }

      /// <summary>
      /// Performs a Xor operation (^ operator)
      /// </summary>
      /// <param name="otherSet">The other Set to perform the Xor</param>
      /// <returns>a Set object</returns>
      public Set<T> Xor(Set<T> otherSet)
      {
         // Items from each side that are missing on the other. Example: {A, B} ^ {B, C} gives {A,
         // C}.
         Set<T> qualifiedItems = new Set<T>(); //blank
         //skip all non-qualifying items.
         foreach (T enumItem in this.EnumItems)//loop the left and right members and add items that are not present in the corresponding Set
         {
            if (!otherSet.Contains(enumItem))
            {
               qualifiedItems.Add(enumItem);
            }
         }

         foreach (T enumItem in otherSet.EnumItems)
         {
            if (!this.Contains(enumItem))
            {
               qualifiedItems.Add(enumItem);
            }
         }

         return qualifiedItems; //return the result as a Set object
      }

      /// <summary>
      /// Clone method to clone the given object and retirn another Set object
      /// </summary>
      public Set<T> Clone()
      {
         return new Set<T> { this.EnumItems };
      }

      /// <summary>
      /// Returns true if the other Set overlaps with this Set instance
      /// </summary>
      /// <param name="otherSet">The other Set instance</param>
      /// <returns>true when any item from the other Set instance exists in this instance, false otherwise</returns>
      public bool IsOverlapping(Set<T> otherSet)
      {
         // Keeps looping after a match; the result is true if any item matched. An empty otherSet
         // gives false.
         bool result = false;
         foreach (T enumItem in otherSet.EnumItems)
         {
            if (this.Contains(enumItem))
            {
               result = true;//a match has been found.
            }
         }
         return result;
      }

      /// <summary>
      /// Returns true if the current Set is a subset of the other (implicit equality), false otherwise
      /// </summary>
      /// <param name="otherSet">Other Set instance</param>
      /// <returns>true when the current set is a subset of the argument Set object</returns>
      public bool IsSubsetOf(Set<T> otherSet)
      {
         // An empty set is a subset of any set, because Contains with no items returns true.
         return otherSet.Contains(this.EnumItems);
      }

      /// <summary>
      /// Returns true if the current Set is a strict subset of the other (strict because equality is not allowed),false otherwise
      /// </summary>
      /// <param name="otherSet">The other set to check against</param>
      /// <returns>true when the current set is a strict subset of the argument Set object</returns>
      public bool IsStrictSubsetOf(Set<T> otherSet)
      {
         // Equals compares contents here, so this means contained in otherSet with different
         // contents.
         return otherSet.Contains(this.EnumItems) && (!otherSet.Equals(this));
      }

      /// <summary>
      /// Returns true if the current Set is a superset of the other (implicit equality), false otherwise
      /// </summary>
      /// <param name="otherSet">Other Set instance</param>
      /// <returns>true when the current set is a superset of the argument Set object</returns>
      public bool IsSupersetOf(Set<T> otherSet)
      {
         return this.Contains(otherSet.EnumItems);
      }

      /// <summary>
      /// Returns true if the current Set is a strict superset of the other (strict because equality is not allowed),false otherwise
      /// </summary>
      /// <param name="otherSet">The other set to check against</param>
      /// <returns>true when the current set is a superset of the argument Set object</returns>
      public bool IsStrictSupersetOf(Set<T> otherSet)
      {
         return this.Contains(otherSet.EnumItems) && (!this.Equals(otherSet));
      }

      /// <summary>
      /// Equality check between the two given instances
      /// </summary>
      /// <returns>true if equal, false otherwise</returns>
      public static bool Equals(object setA, object setB)
      {
         // Two nulls are equal; a null or a non-Set<T> argument against anything else is not.
         if ((setA != null) && (setB != null))//check nulls, types
         {
            if ((setA is Set<T>) && (setB is Set<T>))
            {
               // Equal when both sets have the same count and setA holds every item of setB.
               return ((Set<T>)setA).ContainsExact(((Set<T>)setB).EnumItems);
            }
            else
            {
               return false;
            }
         }
         else
         {
            return setA == setB;
         }
      }
      /// <summary>
      /// Equality check between the current instance and the passed instance
      /// </summary>
      /// <param name="setA">Instance A.</param>
      /// <returns>true on success, false otherwise.</returns>
      public override bool Equals(object setA)
      {
         return Set<T>.Equals(setA, this);
      }

      /// <summary>
      /// GetHashCode override, combines the keys of the contained items so that equal sets give equal hash codes
      /// </summary>
      public override int GetHashCode()
      {
         int hash = 0;
         foreach (int key in m_EnumItems.Keys)
         {
            hash = unchecked(hash * 31 + key);
         }
         return hash;
      }
      /// <summary>
      /// Parses the given comma seperated enum values in the form "foo1,foo2,foo3" and converts them into T[] consisting of those items.
      /// Note that <typeparamref name="T"/> is an enumeration datatype to which the conversion occurs
      /// </summary>
      /// <param name="value">string value to be parsed</param>
      /// <returns>Returns the T[] corresponding to the given string</returns>
      public static T[] Parse(string value)
      {
         try
         {
            // Each comma-separated piece goes to Enum.Parse, which also accepts numeric text. A
            // null value throws NullReferenceException from Split, which this catch does not
            // handle.
            string[] enums = value.Split(',');
            List<T> list = new List<T>();
            foreach (string enumName in enums)
            {
               list.Add((T)System.Enum.Parse(typeof(T), enumName));
            }
            // Copied into an array that keeps the input order, repeats included. Example: "A,B,A"
            // gives A, B, A.
            T[] result = new T[list.Count];
            for (int i = 0; i < list.Count; i++)
            {
               result[i] = list[i];
            }
            return result;
         }
         catch (ArgumentException)
         {
            // Only ArgumentException from Enum.Parse is rethrown here, with the whole input in the
            // message.
            throw new ArgumentException(String.Format("the string: '{0}' should represent the name of one of the enumerated constants, but is an invalid value", value));
         }
      }

      /// <summary>
      /// Parses the string value and converts it into a Set instance
      /// </summary>
      /// <param name="value">The value to be parsed</param>
      /// <returns>returns a Set instance corresponding to the input value, throws an exception on failure to parse</returns>
      public static Set<T> FromString(string value)
      {
         return new Set<T>(Set<T>.Parse(value));//call the parse method to do all the work, pass the resullt T[] object to the Set constructor to construct the instance and return it.
      }

      /// <summary>
      /// Creates a range and returns a Set with all the sets within the low and high values.
      /// </summary>
      /// <param name="low">low range</param>
      /// <param name="high">high range</param>
      /// <returns>Set object with all the values within the range</returns>
      public static Set<T> FromRange(T low, T high)
      {
         // Keyed by GetHashCode, so for an int-based enum the range follows numeric order, not
         // declaration order. Example: with Low=1, Mid=5, High=10, FromRange(Low, Mid) gives {Low,
         // Mid}.
         SortedList<int, T> sortedItems = new SortedList<int, T>();//use a sorted list so that we can find the surrounding values easily
         foreach (T enumItem in System.Enum.GetValues(typeof(T)))//loop through all items
         {
            sortedItems[enumItem.GetHashCode()] = enumItem;//add items, once for names sharing a value
         }

         int lowIndex = sortedItems.Values.IndexOf(low);//get low index
         int highIndex = sortedItems.Values.IndexOf(high);//get high index
         // low equal to high gives a single item; low after high throws.
         if (lowIndex <= highIndex)//only if low precedes high..
         {
            Set<T> result = new Set<T>();
            for (int i = lowIndex; i <= highIndex; i++)//read through the range adding all values
            {
               result.Add(sortedItems.Values[i]);
            }
            return result;
         }
         else
         {
            throw new ArgumentException(String.Format("{0} low should be an item before {0} high", typeof(T).Name));
         }
      }
      /// <summary>
      /// Parses the given parameter and adds the items to the existing Set instance
      /// </summary>
      /// <param name="value">The string value to be parsed and added to the Set</param>
      public void ParseAdd(string value)
      {
         T[] items = Set<T>.Parse(value);
         this.Add(items);//add the items to the Set
      }
      /// <summary>
      /// Checks whether the enumerated type has Flags defined, if not raises an exception otherwise
      /// </summary>
      /// <exception cref="InvalidEnumArgumentException"/>
      public static void EnsureFlagged()
      {
         if (!Set<T>.IsFlags())
         {
            throw new InvalidEnumArgumentException("FlagsAttribute is missing");
         }
      }

      /// <summary>
      /// Returns true when the specified attribute applies to the given enumeration
      /// </summary>
      public static bool IsFlags()
      {
         return Attribute.IsDefined(typeof(T), typeof(FlagsAttribute));
      }

      /// <summary>
      /// Constructs and returns a Set instance based on the "flag" given (a single enumerated value supported by the enumeration is taken in as an input)
      /// </summary>
      /// <param name="value">Value to be tested</param>
      /// <returns>Returns a Set object with all the values matching the given value</returns>
      public static Set<T> FromFlaggedEnum(T value)
      {
         Set<T>.EnsureFlagged();
         Set<T> result = new Set<T>(); //declare a result flag
         Array values = System.Enum.GetValues(typeof(T));//get all the other values.
         // A negative underlying value makes Convert.ToUInt64 throw OverflowException.
         ulong inputValueAsULong = Convert.ToUInt64(value); //convert once and store it (because it will be used on all iterations)
         foreach (T enumItem in values)
         {
            ulong enumItemAsULong = Convert.ToUInt64(enumItem); // convert and store in another function private var.
            // A member matches when all of its bits are set in the input. Example: with None=0,
            // Read=1, Write=2, ReadWrite=3, the input 1 gives {None, Read}, and the input 3 gives
            // all four. A zero member always matches.
            if ((enumItemAsULong & inputValueAsULong) == enumItemAsULong)//do the bitwise and and check it with the non-bitwise and version.
            {
               result.Add(enumItem);//if they match then add the enum item to the result object.
            }
         }
         return result;//flags are matched against the given value
      }

      /// <summary>
      /// Overrides the + operator enabling join operations
      /// </summary>
      /// <param name="a">The left side operand</param>
      /// <param name="b">The right side operand</param>
      /// <returns>Set object conaining the result, raises an exception on failure on failure</returns>
      public static Set<T> operator +(Set<T> a, Set<T> b)
      {
         return a.Join(b);
      }
      /// <summary>
      /// Overrides the - operator enabling the minus operation
      /// </summary>
      /// <param name="a">The left side operand</param>
      /// <param name="b">The right side operand</param>
      /// <returns>Set object conaining the result, raises an exception on failure on failure</returns>
      public static Set<T> operator -(Set<T> a, Set<T> b)
      {
         return a.Minus(b);
      }
      /// <summary>
      /// Overrides the * operator enabling the intersection operation
      /// </summary>
      /// <param name="a">The left side operand</param>
      /// <param name="b">The right side operand</param>
      /// <returns>Set object conaining the result, raises an exception on failure on failure</returns>
      public static Set<T> operator *(Set<T> a, Set<T> b)
      {
         return a.Intersect(b);
      }
      /// <summary>
      /// Overrides the ^ operator enabling the XOR operation
      /// </summary>
      /// <param name="a">The left side operand</param>
      /// <param name="b">The right side operand</param>
      /// <returns>Set object conaining the result, raises an exception on failure on failure</returns>
      public static Set<T> operator ^(Set<T> a, Set<T> b)
      {
         return a.Xor(b);
      }

      /// <summary>
      /// Overrides the ~ operator enabling the Complement operation
      /// </summary>
      /// <param name="a">The operand</param>
      /// <returns>Set object conaining the result, raises an exception on failure on failure</returns>
      public static Set<T> operator ~(Set<T> a)
      {
         // Works on a copy, so the operand is left unchanged.
         Set<T> result = a.Clone();//do a Clone
         result.Complement();//complement the new object
         return result;//return it
      }

      /// <summary>
      /// Overrides the strict subset operator enabling comparing the strict subsetness of a Set object to another
      /// </summary>
      /// <param name="a">a to be compared</param>
      /// <param name="b">b to be compared</param>
      /// <returns>true on success, false otherwise.</returns>
      public static bool operator <(Set<T> a, Set<T> b)
      {
         return a.IsStrictSubsetOf(b);
      }

      /// <summary>
      /// Overrides the subset operator enabling comparing the subsetness of a Set object to another
      /// </summary>
      /// <param name="a">a to be compared</param>
      /// <param name="b">b to be compared</param>
      /// <returns>true on success, false otherwise.</returns>
      public static bool operator <=(Set<T> a, Set<T> b)
      {
         return a.IsSubsetOf(b);
      }

      /// <summary>
      /// Overrides the strict superset operator enabling comparing the strict supersetness of a Set object to another
      /// </summary>
      /// <param name="a">a to be compared</param>
      /// <param name="b">b to be compared</param>
      /// <returns>true on success, false otherwise.</returns>
      public static bool operator >(Set<T> a, Set<T> b)
      {

         return a.IsStrictSupersetOf(b);
      }

      /// <summary>
      /// Overrides the superset operator enabling comparing the supersetness of a Set object to another
      /// </summary>
      /// <param name="a">a to be compared</param>
      /// <param name="b">b to be compared</param>
      /// <returns>true on success, false otherwise.</returns>
      public static bool operator >=(Set<T> a, Set<T> b)
      {
         return a.IsSupersetOf(b);
      }
      /// <summary>
      /// Overrides the = operator to provide equality testing
      /// </summary>
      /// <param name="a">a to be compared</param>
      /// <param name="b">b to be compared</param>
      /// <returns>true on success, false otherwise.</returns>
      public static bool operator ==(Set<T> a, Set<T> b)
      {
         // Compares contents, not references; null equals only null.
         return Set<T>.Equals(a, b);
      }

      /// <summary>
      /// Overloads the != operator defined in the Set<T> object definition
      /// gets the reverse value of the equality operator's use
      /// </summary>
      /// <param name="a">a to be compared</param>
      /// <param name="b">b to be compared</param>
      /// <returns>true on success, false otherwise.</returns>
      public static bool operator !=(Set<T> a, Set<T> b)
      {
         return !Set<T>.Equals(a, b);//simply return the reverse value of the call to the Equals() function
      }

      /// <summary>
      /// Casts the Set instance implicitly to a string value
      /// </summary>
      public static implicit operator string(Set<T> set)
      {
         return set.ToString();
      }

      /// <summary>
      /// Returns a string version of the Set (comma-delimited), simply calls the overload that accepts the format and the IFormatProvider argument
      /// </summary>
      public override string ToString()
      {
         return ToString("G", null);
      }
      /// <summary>
      /// Overloaded method that is used for formatting the Set instance
      /// </summary>
      public string ToString(string format, IFormatProvider formatProvider)
      {
         // Items appear in ascending key order, joined by ", ". Example: A=1 and B=2 added as B, A
         // give "A, B".
         if (m_EnumItems.Count > 0)//check if the enumitems count (i.e., the count of items set by the user)
         {
            StringBuilder temp = new StringBuilder();
            foreach (T enumItem in m_EnumItems.Values)//loop through all items, appending them
            {
               // Uses the enum's own ToString, which gives the name, or the number for an
               // undeclared value.
               temp.Append(enumItem + ", ");
            }
            // Drops the final ", "; this is reached only when there is at least one item.
            temp.Remove(temp.Length - 2, 2);//remove the last comma
            return temp.ToString();//return the string
         }
         else
         {
            // An empty set gives an empty string.
            return "";//no values are set, return blank text instead of default, as default is not expected.
         }
      }
      #endregion

      #region IEnumerable<T> Members

      IEnumerator<T> IEnumerable<T>.GetEnumerator()
      {
         // Yields items in ascending key order, the same order as EnumItems and ToString.
         return m_EnumItems.Values.GetEnumerator();
      }

      #endregion
      #region IEnumerable Members

      IEnumerator IEnumerable.GetEnumerator()
      {
         return ((IEnumerable<T>)this).GetEnumerator();
      }

      #endregion
   }
}
