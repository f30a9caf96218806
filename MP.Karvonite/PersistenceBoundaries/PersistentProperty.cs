/*
 * Binds a persisted property from the model XML to its declared PropertyInfo on the owning type,
 * rejecting the model when the property is missing or fails the persistence rules, and reads and
 * writes its value through reflection.
 */
using System;
using System.Reflection;
using System.Xml.Linq;

#pragma warning disable 1591

namespace MP.Karvonite.PersistenceBoundaries
{
	internal sealed class PersistentProperty : PersistentDataMember
	{
		internal readonly PropertyInfo PropertyInfo;

		internal PersistentProperty(PersistentType declaringType, XElement element) : base(declaringType, element)
		{
			PropertyInfo = PersistenceModelHelper.GetDeclaredProperty(declaringType.SystemType, Name);
			if (PropertyInfo == null)
			{
				PersistenceModel.ThrowInvalidModelException();
			}

			// The out type is ignored; only None counts as valid.
			Type type;
			if (PersistenceRuleHelper.CanBePersistentProperty(PropertyInfo, out type) != PersistentPropertyRejectReason.None)
			{
				PersistenceModel.ThrowInvalidModelException();
			}

			SetType(PropertyInfo.PropertyType);
		}

		internal override object GetValue(object instance)
		{
			return PropertyInfo.GetValue(instance, null);
		}

		internal override void SetValue(object instance, object value)
		{
			// Read-only properties are skipped silently instead of throwing.
			if (PropertyInfo.CanWrite)
			{
				PropertyInfo.SetValue(instance, value, null);
			}
		}
	}
}
