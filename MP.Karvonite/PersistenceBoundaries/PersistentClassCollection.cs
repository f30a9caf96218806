/*
 * Read-only list of the model's persistent classes, searchable by exact system type.
 */
using System.Collections.Generic;

#pragma warning disable 1591

namespace MP.Karvonite.PersistenceBoundaries
{
	internal sealed class PersistentClassCollection : PersistentTypeCollection<PersistentClass>
	{
		internal PersistentClassCollection(IList<PersistentClass> list) : base(list)
		{
		}
	}
}
