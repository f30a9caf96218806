using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

#pragma warning disable 1591

namespace MP.Karvonite.PersistenceBoundaries
{
	/// <summary>
	/// The lookup by system type that the class and structure collections share.
	/// </summary>
	internal abstract class PersistentTypeCollection<T> : ReadOnlyCollection<T> where T : PersistentType
	{
		internal PersistentTypeCollection(IList<T> list) : base(list)
		{
		}

		/// <summary>
		/// Matches the exact type only, not a subclass; returns null when absent.
		/// </summary>
		internal T Find(Type type)
		{
			for (int i = 0; i < this.Count; i++)
			{
				if (this[i].SystemType == type)
				{
					return this[i];
				}
			}

			return null;
		}

		internal bool Contains(Type type)
		{
			return this.Find(type) != null;
		}
	}
}
