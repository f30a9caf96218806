/*
 * Passes string values through unchanged as their stored text.
 */
namespace MP.Karvonite.PersistenceBoundaries {
    
    
    /// <summary>
    /// The stored text is the value itself, so parsing cannot fail.
    /// </summary>
    internal sealed class StringPredefinedType : PredefinedType {
        
        internal StringPredefinedType(int id) : 
                base(id, typeof(string)) {
        }
        
        /// <summary>
        /// Reports false although TryParse always succeeds with the text itself.
        /// </summary>
        internal override bool CanTryParse {
            get {
                return false;
            }
        }
        
        internal override object TryParse(string value, out bool succeeded) {
            succeeded = true;
            return value;
        }
        
        /// <summary>
        /// A null value gives null back.
        /// </summary>
        internal override object Parse(string value) {
            return value;
        }
        
        /// <summary>
        /// A null instance is stored as null; any non-string instance throws InvalidCastException.
        /// </summary>
        internal override string Serialize(object instance) {
            return ((string)(instance));
        }
    }
}
