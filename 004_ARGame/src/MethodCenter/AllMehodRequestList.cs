/*
 * Wraps the argument array passed to a dispatched method and hands out items by position,
 * returning null or a default instead of throwing for an index outside the array.
 */
using UnityEngine;

namespace MethodCenter
{
	/// <summary>
	/// Define this <see cref="AllMehodRequestList" />.
	/// </summary>
	public partial class AllMehodRequestList
	{
		/// <summary>
		/// The paramsList that callers set (AllMehodDataType.cs), read by the indexer.
		/// </summary>
		internal object[] datas => paramsList;

		/// <summary>
		/// Gets the <see cref="object"/>.
		/// </summary>
		/// <param name="index">The index<see cref="int"/>.</param>
		/// <returns>The <see cref="object"/>.</returns>
		public object this[int index]
		{
			get
			{
				if (index >= 0 && index < datas.Length)
				{
					return datas[index];
				}
				else
				{
					return null;
				}
			}
		}

		/// <summary>
		/// The GetIndex.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="index">The index<see cref="int"/>.</param>
		/// <returns>The <see cref="T"/>.</returns>
		public T GetIndex<T>(int index)
		{
			if (this[index] == null)
			{
				return default(T);
			}

			if (this[index].GetType().IsPrimitive)
			{
				if (this[index] is T)
				{
					return (T)this[index];
				}
				else
				{
					// A boxed int 3 requested as long fails the is test and is converted to 3L.
					return (T)System.Convert.ChangeType(this[index], typeof(T));
				}
			}

			// A non-primitive of another type gives default; a string "5" requested as int returns
			// 0, since strings are not primitive.
			if (this[index] is T)
			{
				return (T)this[index];
			}

			return default(T);
		}
	}
}
