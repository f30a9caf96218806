using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml.Linq;

#pragma warning disable 1591

namespace MP.Karvonite.PersistenceBoundaries
{
	/// <summary>
	/// A value type of the model. Structures have no persistent base, so their members are only
	/// the declared fields followed by the declared properties.
	/// </summary>
	internal sealed class PersistentStructure : PersistentType
	{
		readonly Dictionary<int, PersistentDataMember> allMembers = new Dictionary<int, PersistentDataMember>();
		readonly ReadOnlyCollection<PersistentDataMember> allMembersCollection;

		internal PersistentStructure(PersistenceModel persistenceModel, XElement element) : base(persistenceModel, element, PersistentTypeKind.Structure)
		{
			List<PersistentDataMember> allMemberList = new List<PersistentDataMember>();
			for (int i = 0; i < this.DeclaredFields.Count; i++)
			{
				this.allMembers.Add(this.DeclaredFields[i].Id, this.DeclaredFields[i]);
				allMemberList.Add(this.DeclaredFields[i]);
			}

			for (int i = 0; i < this.DeclaredProperties.Count; i++)
			{
				this.allMembers.Add(this.DeclaredProperties[i].Id, this.DeclaredProperties[i]);
				allMemberList.Add(this.DeclaredProperties[i]);
			}

			this.allMembersCollection = new ReadOnlyCollection<PersistentDataMember>(allMemberList);
		}

		internal override ReadOnlyCollection<PersistentDataMember> AllMembers
		{
			get
			{
				return this.allMembersCollection;
			}
		}

		/// <summary>
		/// The default value of the structure, boxed.
		/// </summary>
		internal override object CreateInstance()
		{
			return System.Activator.CreateInstance(this.SystemType);
		}

		internal override PersistentDataMember GetMember(int id)
		{
			PersistentDataMember member;
			this.allMembers.TryGetValue(id, out member);
			return member;
		}
	}
}
