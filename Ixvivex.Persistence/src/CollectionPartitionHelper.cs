using System.Collections;
using System.Collections.Generic;

namespace Ixvivex.Persistence
{
	/// <summary>
	/// 	Represents a <see cref="IEnumerable{T}"/> partition helper to partition large amounts of data into several smaller units.
	/// </summary>
	public static class CollectionPartitionHelper
	{
		/// <summary>
		/// Represents the default partition size.
		/// </summary>
		public const int DefaultPartitionSize = 300;

		/// <overloads>Partitions the specified data.</overloads>
		/// <summary>
		/// Partitions the specified data.
		/// </summary>
		/// <param name="data">The source data.</param>
		public static IList<ICollection> Partition( IEnumerable data )
		{
			// Uses batches of 300 elements, e.g. 650 elements give batches of 300, 300 and 50.
			return Partition( data, DefaultPartitionSize );
		}

		/// <summary>
		/// Partitions the specified data using the specified partitioning size.
		/// </summary>
		/// <param name="data">The source data.</param>
		/// <param name="partitionSize">Size of the partition.</param>
		public static IList<ICollection> Partition( IEnumerable data, int partitionSize )
		{
			IList<ICollection> result = new List<ICollection>();

			int elementCount = 0;
			// A negative partitionSize throws here. Zero never matches the count, so all elements
			// end up in one batch.
			List<object> partitionCollection = new List<object>( partitionSize );
			foreach ( object o in data )
			{
				elementCount++;
				partitionCollection.Add( o );
				if ( elementCount == partitionSize )
				{
					result.Add( partitionCollection );
					// A new list per batch, because the finished one now belongs to the result.
					partitionCollection = new List<object>();
					elementCount = 0;
				}
			}

			// Skips an empty trailing batch, so 600 elements give exactly two batches and empty
			// input gives an empty list.
			if ( partitionCollection.Count > 0 )
			{
				result.Add( partitionCollection );
			}

			return result;
		}

		/// <summary>
		/// Partitions the specified data using the specified partitioning size.
		/// </summary>
		/// <param name="source">The source data.</param>
		/// <param name="partitionSize">Size of the partition.</param>
		public static IEnumerable<IEnumerable<TElement>> Partition<TElement>( this IEnumerable<TElement> source, int partitionSize )
		{
			// Runs deferred, so nothing is checked until enumeration starts, not even a null
			// source. Empty input yields no partitions.
			using ( var iterator = source.GetEnumerator() )
			{
				//Empty
				if ( !iterator.MoveNext() )
				{
					yield break;
				}

				var currentList = new List<TElement> { iterator.Current };
				var currentSize = 1;

				while ( iterator.MoveNext() )
				{
					TElement element = iterator.Current;
					// A partitionSize of one or less puts every element in its own partition.
					if ( currentSize < partitionSize )
					{
						currentSize++;
						currentList.Add( element );
					}
					else
					{
						yield return currentList;
						currentList = new List<TElement> { element };
						currentSize = 1;
					}
				}

				// Reached only after at least one element, so the last partition is never empty; 7
				// elements with size 3 give 3, 3 and 1.
				yield return currentList; //Because we always have a dangling partition
			}
		}
	}
}
