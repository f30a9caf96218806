namespace MP.Karvonite.PersistenceBoundaries {
    using System;
    using System.Collections.Generic;
    
    
    /// <summary>
    /// One instance of each predefined type, looked up by its system type.
    /// </summary>
    internal static class PredefinedTypes {
        
        private static readonly Dictionary<Type, PredefinedType> predefinedTypes = new Dictionary<Type, PredefinedType>();
        
        /// <summary>
        /// These ids may be stored in object library files, so they must never change. Id 0 is
        /// left to enumerations.
        /// </summary>
        static PredefinedTypes() {
            Add(new BooleanPredefinedType(1));
            Add(new BytePredefinedType(2));
            Add(new SBytePredefinedType(3));
            Add(new CharPredefinedType(4));
            Add(new Int16PredefinedType(5));
            Add(new UInt16PredefinedType(6));
            Add(new Int32PredefinedType(7));
            Add(new UInt32PredefinedType(8));
            Add(new Int64PredefinedType(9));
            Add(new UInt64PredefinedType(10));
            Add(new SinglePredefinedType(11));
            Add(new DoublePredefinedType(12));
            Add(new DecimalPredefinedType(13));
            Add(new StringPredefinedType(14));
        }
        
        private static void Add(PredefinedType predefinedType) {
            predefinedTypes.Add(predefinedType.Type, predefinedType);
        }
        
        /// <summary>
        /// Returns null when the type is not predefined.
        /// </summary>
        internal static PredefinedType GetPredefinedType(Type type) {
            PredefinedType predefinedType;
            predefinedTypes.TryGetValue(type, out predefinedType);
            return predefinedType;
        }
        
        internal static bool IsPredefinedType(Type type) {
            return predefinedTypes.ContainsKey(type);
        }
    }
}
