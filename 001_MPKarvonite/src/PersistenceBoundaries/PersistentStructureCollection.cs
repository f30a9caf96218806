using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

#pragma warning disable 1591

namespace MP.Karvonite.PersistenceBoundaries
{
	internal sealed class PersistentStructureCollection : ReadOnlyCollection<PersistentStructure>
	{
		internal PersistentStructureCollection(IList<PersistentStructure> list) : base(list)
		{
		}

		/// <summary>
		/// Matches the exact type only, not a subclass; returns null when absent.
		/// </summary>
		internal PersistentStructure Find(Type type)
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
