/*
 * Converts char values to and from their stored one-character text.
 */
namespace MP.Karvonite.PersistenceBoundaries {
    using System.Globalization;
    
    
    /// <summary>
    /// Stored as a one-character string; any other length fails to parse.
    /// </summary>
    internal sealed class CharPredefinedType : PredefinedType {
        
        internal CharPredefinedType(int id) : 
                base(id, typeof(char)) {
        }
        
        internal override bool CanTryParse {
            get {
                return true;
            }
        }
        
        /// <summary>
        /// On failure, such as "ab" or an empty string, succeeded is false and the boxed result is
        /// the null character '\0'.
        /// </summary>
        internal override object TryParse(string value, out bool succeeded) {
            char parsedValue;
            succeeded = char.TryParse(value, out parsedValue);
            return parsedValue;
        }
        
        /// <summary>
        /// Throws FormatException for any length other than one, and ArgumentNullException for
        /// null.
        /// </summary>
        internal override object Parse(string value) {
            return char.Parse(value);
        }
        
        internal override string Serialize(object instance) {
            return ((char)(instance)).ToString(CultureInfo.InvariantCulture);
        }
    }
}
