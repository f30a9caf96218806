/*
 * Read-only list of the model's persistent structures, searchable by exact system type.
 */
using System.Collections.Generic;

#pragma warning disable 1591

namespace MP.Karvonite.PersistenceBoundaries
{
	internal sealed class PersistentStructureCollection : PersistentTypeCollection<PersistentStructure>
	{
		internal PersistentStructureCollection(IList<PersistentStructure> list) : base(list)
		{
		}
	}
}
