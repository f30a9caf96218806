/*
 * Represents a persisted class whose member lists include those inherited from persisted base
 * classes. Its constructor checks for a parameterless constructor and subscribes to two model
 * events. The first links the class to its base class's entry. The second is raised after members
 * know their type kinds, and it builds the root-first field and property lists, the id lookup, and
 * the flag that tells whether any member refers to a persisted class.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Xml.Linq;

#pragma warning disable 1591

namespace MP.Karvonite.PersistenceBoundaries
{
	internal sealed class PersistentClass : PersistentType
	{
		readonly Dictionary<int, PersistentDataMember> allMembers = new Dictionary<int, PersistentDataMember>();
		ReadOnlyCollection<PersistentDataMember> allMembersCollection;
		PersistentClass baseClass;
		readonly ConstructorInfo defaultConstructorInfo;
		bool hasPersistentClasses;
		PersistentFieldCollection fields;
		PersistentPropertyCollection properties;

		internal PersistentClass(PersistenceModel persistenceModel, XElement element) : base(persistenceModel, element, PersistentTypeKind.Class)
		{
			// Abstract classes are never instantiated, so only concrete ones must have a default
			// constructor, and CreateInstance relies on it.
			if (!this.SystemType.IsAbstract)
			{
				this.defaultConstructorInfo = PersistenceModelHelper.GetDefaultConstructor(this.SystemType);
				if (this.defaultConstructorInfo == null)
				{
					PersistenceModel.ThrowInvalidModelException();
				}
			}

			this.PersistenceModel.InitializingPersistentTypes += (sender, e) =>
			{
				// Find yields null when the base type is not a model class, which ends the
				// inheritance chain walked by InitializeFields and InitializeProperties.
				this.baseClass = this.PersistenceModel.Classes.Find(this.SystemType.BaseType);
			};

			this.PersistenceModel.InitializedPersistentTypes += (sender, e) => { this.OnInitialized(); };
		}

		/// <summary>
		/// Walks from this class up to its root, inserting at the front, so the root's fields come
		/// first. Each class's own fields are inserted last to first, so they keep their declared
		/// order.
		/// </summary>
		void InitializeFields()
		{
			List<PersistentField> list = new List<PersistentField>();
			for (PersistentClass pclass = this; pclass != null; pclass = pclass.baseClass)
			{
				for (int i = pclass.DeclaredFields.Count - 1; i >= 0; i--)
				{
					list.Insert(0, pclass.DeclaredFields[i]);
				}
			}

			this.fields = new PersistentFieldCollection(list);
		}

		/// <summary>
		/// Same root-first ordering as InitializeFields, applied to properties.
		/// </summary>
		void InitializeProperties()
		{
			List<PersistentProperty> list = new List<PersistentProperty>();
			for (PersistentClass pclass = this; pclass != null; pclass = pclass.baseClass)
			{
				for (int i = pclass.DeclaredProperties.Count - 1; i >= 0; i--)
				{
					list.Insert(0, pclass.DeclaredProperties[i]);
				}
			}

			this.properties = new PersistentPropertyCollection(list);
		}

		void OnInitialized()
		{
			this.InitializeFields();
			this.InitializeProperties();

			// Ids key the lookup used by GetMember; Dictionary.Add throws if two members in the
			// inheritance chain share an id, and this runs before the model's own id check.
			this.allMembers.Clear();
			List<PersistentDataMember> allMemberList = new List<PersistentDataMember>();
			for (int i = 0; i < this.fields.Count; i++)
			{
				this.allMembers.Add(this.fields[i].Id, this.fields[i]);
				allMemberList.Add(this.fields[i]);
			}

			for (int i = 0; i < this.properties.Count; i++)
			{
				this.allMembers.Add(this.properties[i].Id, this.properties[i]);
				allMemberList.Add(this.properties[i]);
			}

			this.allMembersCollection = new ReadOnlyCollection<PersistentDataMember>(allMemberList);

			// Each pass overwrites the flag, so the break keeps the first true; a class whose
			// members are all predefined types, enums or structures ends false. Example: a List<T>
			// member whose single item info has kind Class sets it true, as does a dictionary
			// member with a class key or value.
			foreach (PersistentDataMember member in this.allMembers.Values)
			{
				this.hasPersistentClasses =
					(member.TypeKind == CompliantTypeKind.Class) ||
					(member.TypeKind == CompliantTypeKind.Collection && member.CollectionItemInfo[0].TypeKind == CompliantTypeKind.Class) ||
					(member.TypeKind == CompliantTypeKind.Dictionary && member.CollectionItemInfo[0].TypeKind == CompliantTypeKind.Class) ||
					(member.TypeKind == CompliantTypeKind.Dictionary && member.CollectionItemInfo[1].TypeKind == CompliantTypeKind.Class);
				if (this.hasPersistentClasses)
				{
					break;
				}
			}
		}

		internal override ReadOnlyCollection<PersistentDataMember> AllMembers
		{
			get
			{
				return this.allMembersCollection;
			}
		}

		/// <summary>
		/// Valid only for concrete classes; for abstract ones the constructor field stays null.
		/// </summary>
		internal override object CreateInstance()
		{
			return this.defaultConstructorInfo.Invoke(null);
		}

		internal PersistentFieldCollection Fields
		{
			get
			{
				return this.fields;
			}
		}

		/// <summary>
		/// Returns null for an id not found in this class or its persisted base classes.
		/// </summary>
		internal override PersistentDataMember GetMember(int id)
		{
			PersistentDataMember member;
			this.allMembers.TryGetValue(id, out member);
			return member;
		}

		internal bool HasPersistentClasses
		{
			get
			{
				return this.hasPersistentClasses;
			}
		}

		internal PersistentPropertyCollection Properties
		{
			get
			{
				return this.properties;
			}
		}
	}
}
