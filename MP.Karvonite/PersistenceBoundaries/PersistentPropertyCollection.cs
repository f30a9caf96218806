/*
 * Read-only view of a list of persistent properties; nothing can be added or removed through it.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

#pragma warning disable 1591

namespace MP.Karvonite.PersistenceBoundaries
{
	internal sealed class PersistentPropertyCollection : ReadOnlyCollection<PersistentProperty>
	{
		internal PersistentPropertyCollection(IList<PersistentProperty> list) : base(list)
		{
		}
	}
}
