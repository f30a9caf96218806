/*
 * Converts long values to and from invariant-culture text, so stored strings read back the same
 * under any current culture.
 */
namespace MP.Karvonite.PersistenceBoundaries {
    using System.Globalization;
    
    
    internal sealed class Int64PredefinedType : PredefinedType {
        
        internal Int64PredefinedType(int id) : 
                base(id, typeof(long)) {
        }
        
        internal override bool CanTryParse {
            get {
                return true;
            }
        }
        
        /// <summary>
        /// On failure, succeeded is false and the boxed result is 0; for example,
        /// "9223372036854775808" overflows a long and yields false.
        /// </summary>
        internal override object TryParse(string value, out bool succeeded) {
            long parsedValue;
            succeeded = long.TryParse(value, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out parsedValue);
            return parsedValue;
        }
        
        /// <summary>
        /// Unlike TryParse, malformed or out-of-range text throws here.
        /// </summary>
        internal override object Parse(string value) {
            return long.Parse(value, NumberStyles.Integer, NumberFormatInfo.InvariantInfo);
        }
        
        internal override string Serialize(object instance) {
            return ((long)(instance)).ToString(NumberFormatInfo.InvariantInfo);
        }
    }
}
