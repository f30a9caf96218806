/*
 * Converts byte values to and from invariant-culture text, so stored strings read back the same
 * under any current culture.
 */
namespace MP.Karvonite.PersistenceBoundaries {
    using System.Globalization;
    
    
    internal sealed class BytePredefinedType : PredefinedType {
        
        internal BytePredefinedType(int id) : 
                base(id, typeof(byte)) {
        }
        
        internal override bool CanTryParse {
            get {
                return true;
            }
        }
        
        /// <summary>
        /// On failure, succeeded is false and the boxed result is 0; for example, "256" overflows a
        /// byte and yields false.
        /// </summary>
        internal override object TryParse(string value, out bool succeeded) {
            byte parsedValue;
            succeeded = byte.TryParse(value, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out parsedValue);
            return parsedValue;
        }
        
        /// <summary>
        /// Unlike TryParse, malformed or out-of-range text throws here.
        /// </summary>
        internal override object Parse(string value) {
            return byte.Parse(value, NumberStyles.Integer, NumberFormatInfo.InvariantInfo);
        }
        
        internal override string Serialize(object instance) {
            return ((byte)(instance)).ToString(NumberFormatInfo.InvariantInfo);
        }
    }
}
