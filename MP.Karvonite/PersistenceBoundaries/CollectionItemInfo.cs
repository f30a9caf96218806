/*
 * Classifies the item type of a collection for the persistence model, recording its kind, its id
 * and, where one applies, its predefined or persistent type.
 */
namespace MP.Karvonite.PersistenceBoundaries {
    using System;

    internal sealed class CollectionItemInfo {
        internal readonly PersistentType PersistentType;

        internal readonly int PersistableTypeId;

        internal readonly PredefinedType PredefinedType;

        internal readonly Type Type;

        internal readonly CompliantTypeKind TypeKind;

        internal CollectionItemInfo(PersistenceModel model, Type type)
        {
            this.Type = type;
            // Predefined types are checked first, so a type they cover never reaches the enum,
            // class or structure checks.
            PredefinedType = PredefinedTypes.GetPredefinedType(type);
            if ((this.PredefinedType == null)) {
                if (type.IsEnum) {
                    // Enumerations keep PersistableTypeId at 0 and PersistentType null.
                    TypeKind = CompliantTypeKind.Enumeration;
                    return;
                }
                if (type.IsClass) {
                    this.PersistentType = model.CheckPersistentClass(type, out this.PersistableTypeId);
                    TypeKind = CompliantTypeKind.Class;
                    return;
                }
                // Every remaining type lands here and is checked as a persistent structure.
                this.PersistentType = model.CheckPersistentStructure(type, out this.PersistableTypeId);
                TypeKind = CompliantTypeKind.Structure;
                return;
            }
            this.PersistableTypeId = this.PredefinedType.Id;
            TypeKind = CompliantTypeKind.PredefinedType;
        }
    }
}
