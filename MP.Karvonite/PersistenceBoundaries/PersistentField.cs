/*
 * Binds a persistent field described in the model's XML to the declared field of its type, then
 * reads and writes that field through reflection.
 */
namespace MP.Karvonite.PersistenceBoundaries {
    using System;
    using System.Reflection;
    using System.Xml.Linq;
    
    internal sealed class PersistentField : PersistentDataMember {
        
        internal readonly FieldInfo FieldInfo;
        
        internal PersistentField(PersistentType declaringType, XElement element) : 
                base(declaringType, element) {
            this.FieldInfo = PersistenceModelHelper.GetDeclaredField(declaringType.SystemType, this.Name);
            // A field missing from the declaring type, or one the persistence rules reject, makes
            // the whole model invalid.
            if ((this.FieldInfo == null))
            {
                PersistenceModel.ThrowInvalidModelException();
            }
            Type itemType;
            if ((PersistenceRuleHelper.CanBePersistentField(this.FieldInfo, out itemType) != PersistentFieldRejectReason.None))
            {
                PersistenceModel.ThrowInvalidModelException();
            }
            // The member type comes from the field's declared type and is set only after both
            // checks pass.
            this.SetType(this.FieldInfo.FieldType);
        }
        
        internal override object GetValue(object instance) {
            return FieldInfo.GetValue(instance);
        }
        
        internal override void SetValue(object instance, object value) {
            FieldInfo.SetValue(instance, value);
        }
    }
}
