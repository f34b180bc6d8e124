using System.Collections.Generic;

namespace Ixvivex.DomainModel.Default
{
    /// <summary>
    /// Example: with "A" and "A (2)" taken, "A" gives "A (3)". The suffix " (1)" is never produced.
    /// </summary>
    public static class NameUtils
    {
        /// <summary>
        /// Used by the CreateUniqueName method.  This is a delegate type for getting a string out of a type
        /// parameter named T.
        /// </summary>
        /// <typeparam name="T">Any type</typeparam>
        /// <param name="o">An instance of type T</param>
        /// <returns>A string.</returns>
        public delegate string ResolveNameDelegate<T>(T o);

        /// <summary>
        /// Creates a name based on the base name that is unique among the names of the existing objects.
        /// </summary>
        /// <typeparam name="T">Any type</typeparam>
        /// <param name="existingObjects">An enumerable that has objects that could contain the candidate name.</param>
        /// <param name="baseName">The first proposed name.</param>
        /// <param name="nameResolver">This associates a method with the string directly since there
        /// is no assumption about what a T is.</param>
		/// <returns>A name that is unique within the collection.</returns>
		public static string CreateUniqueName<T>(IEnumerable<T> existingObjects, string baseName, ResolveNameDelegate<T> nameResolver)
        {
            string newName = baseName;

            var intNameSuffix = 1;

            var firstTry = false;

            // The existing objects are scanned again after each clash, so there are as many passes
            // as clashing names plus one.
            while (firstTry == false)
            {
                firstTry = true;
                var newPotentialName = intNameSuffix == 1 ? baseName : string.Format("{0} ({1})", baseName, intNameSuffix);

                foreach (T o in existingObjects)
                {
                    if (nameResolver(o) == newPotentialName)
                    {
                        firstTry = false;
                        intNameSuffix++;
                        break;
                    }
                }
            }

            if (intNameSuffix > 1)
            {
                newName += string.Format(" ({0})", intNameSuffix);
            }

            return newName;
        }
    }
}
