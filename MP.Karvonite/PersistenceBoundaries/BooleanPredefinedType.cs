/*
 * Converts bool values to and from their stored text.
 */
namespace MP.Karvonite.PersistenceBoundaries {
    using System.Globalization;
    
    
    /// <summary>
    /// Writes "True" or "False"; parsing ignores case.
    /// </summary>
    internal sealed class BooleanPredefinedType : PredefinedType {
        
        internal BooleanPredefinedType(int id) : 
                base(id, typeof(bool)) {
        }
        
        internal override bool CanTryParse {
            get {
                return true;
            }
        }
        
        /// <summary>
        /// bool.TryParse also trims surrounding white space; on failure succeeded is false and the
        /// boxed result is false too, so callers must read the flag rather than the value.
        /// </summary>
        internal override object TryParse(string value, out bool succeeded) {
            bool parsedValue;
            succeeded = bool.TryParse(value, out parsedValue);
            return parsedValue;
        }
        
        /// <summary>
        /// Throws FormatException for any other text and ArgumentNullException for null.
        /// </summary>
        internal override object Parse(string value) {
            return bool.Parse(value);
        }
        
        internal override string Serialize(object instance) {
            return ((bool)(instance)).ToString(CultureInfo.InvariantCulture);
        }
    }
}
