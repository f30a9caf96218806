/*
 * Loads a persistence model from an XML stream and answers reflection queries about which types
 * and members it persists. The constructor checks the root's error flag and reads its Guid. It
 * then builds every class and every structure from their elements. Next it raises three internal
 * events in a fixed order, so the types and members, which subscribe in their constructors,
 * resolve references to each other in phases: base classes first, then member type kinds, then
 * flattened member lists. Id uniqueness is checked last, and the public Get methods read the
 * finished collections.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Xml;
using System.Xml.Linq;

#pragma warning disable 1591

namespace MP.Karvonite.PersistenceBoundaries
{
	public sealed class PersistenceModel
	{
		readonly Guid guid;
		PersistentClassCollection classes;
		PersistentStructureCollection structures;

		/// <summary>
		/// Delegates for the three initialization phases; the types and members built during
		/// construction subscribe to them, and RaiseNotifications invokes them.
		/// </summary>
		EventHandler initializingDataMembers;
		EventHandler initializedPersistentTypes;
		EventHandler initializingPersistentTypes;

		internal PersistenceModel(Stream stream)
		{
			if (stream == null)
			{
				throw new ArgumentNullException("stream");
			}

			// The caller's stream position is saved and restored in the finally block even when
			// parsing or validation throws, so the stream must support seeking.
			long position = stream.Position;
			try
			{
				using (XmlReader reader = XmlReader.Create(stream))
				{
					XDocument document = XDocument.Load(reader);
					// A model saved with errors is rejected before its Guid or types are read.
					if (XmlConvert.ToBoolean(document.Root.Attribute("HasErrors").Value))
					{
						ThrowInvalidModelException();
					}

					this.guid = XmlConvert.ToGuid(document.Root.Attribute("Guid").Value);
					// Both collections must exist before RaiseNotifications, because member
					// initialization looks types up in either one.
					this.PopulateClasses(document.Descendants("Class"));
					this.PopulateStructures(document.Descendants("Structure"));
					this.RaiseNotifications();
					this.CheckIds();
				}
			}
			finally
			{
				stream.Position = position;
			}
		}

		/// <summary>
		/// Puts every type id and every declared field and property id into one dictionary;
		/// Dictionary.Add throws ArgumentException on a repeat, so ids must be unique across types
		/// and members together. For example, a class with Id 5 and a field with Id 5 fail.
		/// Inherited members are counted only on their declaring type.
		/// </summary>
		void CheckIds()
		{
			List<PersistentType> types = new List<PersistentType>(this.classes.Count + this.structures.Count);

			for (int i = 0; i < this.Classes.Count; i++)
			{
				types.Add(this.Classes[i]);
			}

			for (int i = 0; i < this.Structures.Count; i++)
			{
				types.Add(this.Structures[i]);
			}

			Dictionary<int, int> ids = new Dictionary<int, int>(types.Count);
			for (int i = 0; i < types.Count; i++)
			{
				PersistentType type = types[i];
				ids.Add(type.Id, 0);
				for (int j = 0; j < type.DeclaredFields.Count; j++)
				{
					ids.Add(type.DeclaredFields[j].Id, 0);
				}

				for (int j = 0; j < type.DeclaredProperties.Count; j++)
				{
					ids.Add(type.DeclaredProperties[j].Id, 0);
				}
			}
		}

		/// <summary>
		/// Searches classes first, then structures, and returns null when the type is in neither.
		/// </summary>
		PersistentType GetPersistentType(Type type)
		{
			PersistentType result = this.classes.Find(type);
			if (result == null)
			{
				result = this.structures.Find(type);
			}

			return result;
		}

		void PopulateClasses(IEnumerable<XElement> elements)
		{
			List<PersistentClass> list = new List<PersistentClass>();
			foreach (XElement element in elements)
			{
				list.Add(new PersistentClass(this, element));
			}

			this.classes = new PersistentClassCollection(list);
		}

		void PopulateStructures(IEnumerable<XElement> elements)
		{
			List<PersistentStructure> list = new List<PersistentStructure>();
			foreach (XElement element in elements)
			{
				list.Add(new PersistentStructure(this, element));
			}

			this.structures = new PersistentStructureCollection(list);
		}

		void RaiseNotifications()
		{
			// Phase order matters: classes resolve their base class first, members resolve their
			// type kinds next, and classes build their flattened member lists last, which needs
			// both earlier phases.
			EventHandler handler = this.initializingPersistentTypes;
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}

			handler = this.initializingDataMembers;
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}

			handler = this.initializedPersistentTypes;
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Accepts only non-null reference-type instances whose exact runtime type is listed among
		/// the model's classes.
		/// </summary>
		internal void CheckObject(object item)
		{
			if (item == null)
			{
				throw new ArgumentNullException("item");
			}

			Type type = item.GetType();
			if (!type.IsClass)
			{
				throw new ArgumentException("The type of the supplied object must be a reference type.", "item");
			}

			if (!this.Classes.Contains(type))
			{
				throw new ArgumentException("The type of the supplied object is not defined as a class in the persistence model.", "item");
			}
		}

		/// <summary>
		/// ThrowInvalidModelException always throws, so the lines after the null check run only
		/// when the class was found.
		/// </summary>
		internal PersistentClass CheckPersistentClass(Type type, out int persistentClassId)
		{
			PersistentClass persistentClass = this.Classes.Find(type);
			if (persistentClass == null)
			{
				PersistenceModel.ThrowInvalidModelException();
			}

			persistentClassId = persistentClass.Id;
			return persistentClass;
		}

		internal PersistentStructure CheckPersistentStructure(Type type, out int persistentStructureId)
		{
			PersistentStructure persistentStructure = this.Structures.Find(type);
			if (persistentStructure == null)
			{
				PersistenceModel.ThrowInvalidModelException();
			}

			persistentStructureId = persistentStructure.Id;
			return persistentStructure;
		}

		internal PersistentClassCollection Classes
		{
			get
			{
				return this.classes;
			}
		}

		/// <summary>
		/// Subscriptions use a compare-and-swap loop: the combined delegate is stored only if the
		/// field still holds the value read, otherwise the loop retries with the newer value, so
		/// concurrent adds or removes are not lost.
		/// </summary>
		internal event EventHandler InitializingDataMembers
		{
			add
			{
				EventHandler handler = this.initializingDataMembers;
				EventHandler previous;
				do
				{
					previous = handler;
					EventHandler updated = (EventHandler)Delegate.Combine(previous, value);
					handler = Interlocked.CompareExchange(ref this.initializingDataMembers, updated, previous);
				}
				while (handler != previous);
			}
			remove
			{
				EventHandler handler = this.initializingDataMembers;
				EventHandler previous;
				do
				{
					previous = handler;
					EventHandler updated = (EventHandler)Delegate.Remove(previous, value);
					handler = Interlocked.CompareExchange(ref this.initializingDataMembers, updated, previous);
				}
				while (handler != previous);
			}
		}

		/// <summary>
		/// Same lock-free add and remove pattern as InitializingDataMembers.
		/// </summary>
		internal event EventHandler InitializedPersistentTypes
		{
			add
			{
				EventHandler handler = this.initializedPersistentTypes;
				EventHandler previous;
				do
				{
					previous = handler;
					EventHandler updated = (EventHandler)Delegate.Combine(previous, value);
					handler = Interlocked.CompareExchange(ref this.initializedPersistentTypes, updated, previous);
				}
				while (handler != previous);
			}
			remove
			{
				EventHandler handler = this.initializedPersistentTypes;
				EventHandler previous;
				do
				{
					previous = handler;
					EventHandler updated = (EventHandler)Delegate.Remove(previous, value);
					handler = Interlocked.CompareExchange(ref this.initializedPersistentTypes, updated, previous);
				}
				while (handler != previous);
			}
		}

		internal event EventHandler InitializingPersistentTypes
		{
			add
			{
				EventHandler handler = this.initializingPersistentTypes;
				EventHandler previous;
				do
				{
					previous = handler;
					EventHandler updated = (EventHandler)Delegate.Combine(previous, value);
					handler = Interlocked.CompareExchange(ref this.initializingPersistentTypes, updated, previous);
				}
				while (handler != previous);
			}
			remove
			{
				EventHandler handler = this.initializingPersistentTypes;
				EventHandler previous;
				do
				{
					previous = handler;
					EventHandler updated = (EventHandler)Delegate.Remove(previous, value);
					handler = Interlocked.CompareExchange(ref this.initializingPersistentTypes, updated, previous);
				}
				while (handler != previous);
			}
		}

		internal static int PlatformId
		{
			get
			{
				return TargetPlatform.NETFramework40Id;
			}
		}

		internal PersistentStructureCollection Structures
		{
			get
			{
				return this.structures;
			}
		}

		internal static void ThrowInvalidModelException()
		{
			throw new PersistenceModelException("The persistence model contains validation errors.");
		}

		public Guid Guid
		{
			get
			{
				return this.guid;
			}
		}

		/// <summary>
		/// Returns an empty array for types not in the model; otherwise it returns the fields in
		/// the type's AllMembers order, which for a class lists base-class fields before derived
		/// ones.
		/// </summary>
		public FieldInfo[] GetPersistentFields(Type type)
		{
			PersistentType ptype = this.GetPersistentType(type);
			if (ptype == null)
			{
				return new FieldInfo[0];
			}

			List<FieldInfo> list = new List<FieldInfo>();
			foreach (PersistentDataMember member in ptype.AllMembers)
			{
				PersistentField field = member as PersistentField;
				if (field != null)
				{
					list.Add(field.FieldInfo);
				}
			}

			return list.ToArray();
		}

		/// <summary>
		/// Mirrors GetPersistentFields, but picks properties instead of fields.
		/// </summary>
		public PropertyInfo[] GetPersistentProperties(Type type)
		{
			PersistentType ptype = this.GetPersistentType(type);
			if (ptype == null)
			{
				return new PropertyInfo[0];
			}

			List<PropertyInfo> list = new List<PropertyInfo>();
			foreach (PersistentDataMember member in ptype.AllMembers)
			{
				PersistentProperty property = member as PersistentProperty;
				if (property != null)
				{
					list.Add(property.PropertyInfo);
				}
			}

			return list.ToArray();
		}

		/// <summary>
		/// Classes are listed before structures.
		/// </summary>
		public Type[] GetPersistentTypes()
		{
			List<Type> list = new List<Type>();
			foreach (PersistentType type in this.classes)
			{
				list.Add(type.SystemType);
			}

			foreach (PersistentType type in this.structures)
			{
				list.Add(type.SystemType);
			}

			return list.ToArray();
		}
	}
}
