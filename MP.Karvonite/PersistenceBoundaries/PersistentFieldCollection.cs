/*
 * Read-only view of a list of persistent fields; nothing can be added through it.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

#pragma warning disable 1591

namespace MP.Karvonite.PersistenceBoundaries
{
	internal sealed class PersistentFieldCollection : ReadOnlyCollection<PersistentField>
	{
		internal PersistentFieldCollection(IList<PersistentField> list) : base(list)
		{
		}
	}
}
