/*
 * Holds the data shared by persisted fields and properties: an id and name read from XML, the
 * owning type, and the member's CLR type, set once through SetType. When the model raises its
 * data-member phase, each member sorts its type into a kind. It then resolves the model type,
 * predefined type or collection item details, and callers read these through its properties.
 */
using System;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;

#pragma warning disable 1591

namespace MP.Karvonite.PersistenceBoundaries
{
	internal abstract class PersistenceModelMember
	{
		internal readonly int Id;
		internal readonly PersistenceModel PersistenceModel;
		internal readonly string Name;

		internal PersistenceModelMember(PersistenceModel persistenceModel, XElement element)
		{
			this.PersistenceModel = persistenceModel;
			this.Id = XmlConvert.ToInt32(element.Attribute("Id").Value);
			this.Name = element.Attribute("Name").Value;
		}
	}

	internal abstract class PersistentDataMember : PersistenceModelMember
	{
		static readonly Type genericDictionaryType = typeof(System.Collections.Generic.IDictionary<,>);
		static readonly Type genericCollectionType = typeof(System.Collections.Generic.ICollection<>);
		ConstructorInfo collectionConstructorInfo;
		CollectionItemInfo[] collectionItemInfo;
		readonly PersistentType persistentType;
		int memberPersistableTypeId;
		PersistentType memberPersistentType;
		PredefinedType memberPredefinedType;
		Type memberType;
		CompliantTypeKind typeKind;

		internal abstract object GetValue(object instance);

		internal abstract void SetValue(object instance, object value);

		internal PersistentDataMember(PersistentType persistentType, XElement element)
			: base(persistentType.PersistenceModel, element)
		{
			this.persistentType = persistentType;
			this.PersistenceModel.InitializingDataMembers += (sender, e) => { this.OnInitializing(); };
		}

		/// <summary>
		/// Branch order decides the kind. Enums are checked first and get id 0. Value and reference
		/// types that are neither generic nor arrays must be model structures or classes, or the
		/// CheckPersistent methods throw. IDictionary&lt;,&gt; is tested before ICollection&lt;&gt;
		/// because a dictionary also implements ICollection of KeyValuePair and would otherwise
		/// become a one-item collection. Example: List&lt;int&gt; is a generic class, so it skips
		/// the class branch, has no dictionary interface, and becomes a Collection with one item
		/// info for int.
		/// </summary>
		void OnInitializing()
		{
			// memberType must already be set through SetType, which subclass constructors such as
			// PersistentProperty's call before this event fires.
			if (this.memberType.IsEnum)
			{
				this.typeKind = CompliantTypeKind.Enumeration;
				this.memberPersistableTypeId = 0;
				return;
			}

			this.memberPredefinedType = PredefinedTypes.GetPredefinedType(this.memberType);
			if (this.memberPredefinedType != null)
			{
				this.typeKind = CompliantTypeKind.PredefinedType;
				this.memberPersistableTypeId = this.memberPredefinedType.Id;
				return;
			}

			if (this.memberType.IsValueType && !this.memberType.IsGenericType && !this.memberType.IsArray)
			{
				this.memberPersistentType = this.PersistenceModel.CheckPersistentStructure(this.memberType, out this.memberPersistableTypeId);
				this.typeKind = CompliantTypeKind.Structure;
				return;
			}

			if (this.memberType.IsClass && !this.memberType.IsGenericType && !this.memberType.IsArray)
			{
				this.memberPersistentType = this.PersistenceModel.CheckPersistentClass(this.memberType, out this.memberPersistableTypeId);
				this.typeKind = CompliantTypeKind.Class;
				return;
			}

			Type dictionaryType = PersistenceModelHelper.GetInterface(this.memberType, PersistentDataMember.genericDictionaryType);
			if (dictionaryType != null)
			{
				this.collectionConstructorInfo = PersistenceModelHelper.GetDefaultConstructor(this.memberType);
				this.typeKind = CompliantTypeKind.Dictionary;
				Type[] args = dictionaryType.GetGenericArguments();
				this.collectionItemInfo = new CollectionItemInfo[2];
				this.collectionItemInfo[0] = new CollectionItemInfo(this.PersistenceModel, args[0]);
				this.collectionItemInfo[1] = new CollectionItemInfo(this.PersistenceModel, args[1]);
				return;
			}

			Type collectionType = PersistenceModelHelper.GetInterface(this.memberType, genericCollectionType);
			if (collectionType != null)
			{
				this.collectionConstructorInfo = PersistenceModelHelper.GetDefaultConstructor(this.memberType);
				this.typeKind = CompliantTypeKind.Collection;
				Type argType = collectionType.GetGenericArguments()[0];
				this.collectionItemInfo = new CollectionItemInfo[1];
				this.collectionItemInfo[0] = new CollectionItemInfo(this.PersistenceModel, argType);
				return;
			}

			// A type matching none of the branches, such as a generic type that is neither a
			// dictionary nor a collection, invalidates the model.
			PersistenceModel.ThrowInvalidModelException();
		}

		internal ConstructorInfo CollectionConstructorInfo
		{
			get
			{
				return this.collectionConstructorInfo;
			}
		}

		internal CollectionItemInfo[] CollectionItemInfo
		{
			get
			{
				return this.collectionItemInfo;
			}
		}

		internal int MemberPersistableTypeId
		{
			get
			{
				return this.memberPersistableTypeId;
			}
		}

		internal PersistentType MemberPersistentType
		{
			get
			{
				return this.memberPersistentType;
			}
		}

		internal PredefinedType MemberPredefinedType
		{
			get
			{
				return this.memberPredefinedType;
			}
		}

		internal Type MemberType
		{
			get
			{
				return this.memberType;
			}
		}

		internal PersistentType PersistentType
		{
			get
			{
				return this.persistentType;
			}
		}

		/// <summary>
		/// The member type can be set only once; a second call throws InvalidOperationException.
		/// </summary>
		internal void SetType(Type type)
		{
			if (this.memberType != null)
			{
				throw new InvalidOperationException();
			}

			this.memberType = type;
		}

		internal CompliantTypeKind TypeKind
		{
			get
			{
				return this.typeKind;
			}
		}
	}
}
