/*
 * Converts sbyte values to and from invariant-culture integer text.
 */
namespace MP.Karvonite.PersistenceBoundaries {
    using System.Globalization;
    
    
    internal sealed class SBytePredefinedType : PredefinedType {
        
        internal SBytePredefinedType(int id) : 
                base(id, typeof(sbyte)) {
        }
        
        internal override bool CanTryParse {
            get {
                return true;
            }
        }
        
        internal override object TryParse(string value, out bool succeeded) {
            sbyte parsedValue;
            // Only -128 to 127 fit: "200" or "-129" leave succeeded false and a boxed 0, and "1,0"
            // fails since NumberStyles.Integer allows no group separators.
            succeeded = sbyte.TryParse(value, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out parsedValue);
            return parsedValue;
        }
        
        internal override object Parse(string value) {
            // Throws OverflowException or FormatException for those same inputs.
            return sbyte.Parse(value, NumberStyles.Integer, NumberFormatInfo.InvariantInfo);
        }
        
        internal override string Serialize(object instance) {
            return ((sbyte)(instance)).ToString(NumberFormatInfo.InvariantInfo);
        }
    }
}
