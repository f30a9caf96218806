using System;

#pragma warning disable 1591

namespace MP.Karvonite.PersistenceBoundaries
{
	/// <summary>
	/// Thrown while loading a persistence model that breaks the persistence rules.
	/// </summary>
	public class PersistenceModelException : Exception
	{
		public PersistenceModelException(string message) : base(message)
		{
		}
	}
}
