/*
 * Turns one model XML element into a checked runtime type and its declared members. The
 * constructor resolves SystemType from a platform-specific attribute, rejects types that fail the
 * persistence rules or whose value-type status contradicts the declared kind, and then builds the
 * declared field and property collections. Subclasses supply the full member list, instance
 * creation and lookup by id.
 */
using System.Collections.ObjectModel;
using System.Globalization;
using System.Xml.Linq;

#pragma warning disable 1591

namespace MP.Karvonite.PersistenceBoundaries
{
	internal abstract class PersistentType : PersistenceModelMember
	{
		PersistentFieldCollection declaredFields;
		PersistentPropertyCollection declaredProperties;
		internal readonly System.Type SystemType;

		/// <summary>
		/// For PersistentClass this holds inherited plus declared members and stays null until the
		/// model raises InitializedPersistentTypes.
		/// </summary>
		internal abstract ReadOnlyCollection<PersistentDataMember> AllMembers
		{
			get;
		}

		internal abstract object CreateInstance();

		/// <summary>
		/// PersistentClass answers through a dictionary keyed by member id and returns null for an
		/// unknown id.
		/// </summary>
		internal abstract PersistentDataMember GetMember(int id);

		internal PersistentType(PersistenceModel persistenceModel, XElement element, PersistentTypeKind kind) : base(persistenceModel, element)
		{
			// The attribute name is "Type" plus the platform id, for example "Type" followed by
			// NETFramework40Id.
			string typeName = element.Attribute("Type" + PersistenceModel.PlatformId.ToString(CultureInfo.InvariantCulture)).Value;
			// The single-argument Type.GetType returns null for a name it cannot resolve, which
			// the next check turns into an invalid-model error.
			this.SystemType = System.Type.GetType(typeName);

			if (this.SystemType == null)
			{
				PersistenceModel.ThrowInvalidModelException();
			}

			if (PersistenceRuleHelper.CanBePersistentType(this.SystemType) != PersistentTypeRejectReason.None)
			{
				PersistenceModel.ThrowInvalidModelException();
			}

			// The declared kind must agree with the runtime type: structures must be value types
			// and classes must not be.
			if (kind == PersistentTypeKind.Structure && !this.SystemType.IsValueType)
			{
				PersistenceModel.ThrowInvalidModelException();
			}

			if (kind == PersistentTypeKind.Class && this.SystemType.IsValueType)
			{
				PersistenceModel.ThrowInvalidModelException();
			}

			// Descendants, not Elements, so any nested Field or Property elements are also
			// collected. Fields are built before properties.
			this.PopulateDeclaredFields(element.Descendants("Field"));
			this.PopulateDeclaredProperties(element.Descendants("Property"));
		}

		/// <summary>
		/// Each member gets this type while the subclass constructor has not yet run, so only
		/// SystemType, set above, is ready; PersistentProperty reads it to find its PropertyInfo.
		/// </summary>
		void PopulateDeclaredFields(System.Collections.Generic.IEnumerable<XElement> elements)
		{
			System.Collections.Generic.List<PersistentField> list = new System.Collections.Generic.List<PersistentField>();
			foreach (XElement element in elements)
			{
				list.Add(new PersistentField(this, element));
			}

			this.declaredFields = new PersistentFieldCollection(list);
		}

		void PopulateDeclaredProperties(System.Collections.Generic.IEnumerable<XElement> elements)
		{
			System.Collections.Generic.List<PersistentProperty> list = new System.Collections.Generic.List<PersistentProperty>();
			foreach (XElement element in elements)
			{
				list.Add(new PersistentProperty(this, element));
			}

			this.declaredProperties = new PersistentPropertyCollection(list);
		}

		internal PersistentFieldCollection DeclaredFields
		{
			get
			{
				return this.declaredFields;
			}
		}

		internal PersistentPropertyCollection DeclaredProperties
		{
			get
			{
				return this.declaredProperties;
			}
		}
	}
}
