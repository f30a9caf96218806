/*
 * Converts short values to and from invariant-culture integer text.
 */
namespace MP.Karvonite.PersistenceBoundaries {
    using System.Globalization;
    
    
    internal sealed class Int16PredefinedType : PredefinedType {
        
        internal Int16PredefinedType(int id) : 
                base(id, typeof(short)) {
        }
        
        internal override bool CanTryParse {
            get {
                return true;
            }
        }
        
        internal override object TryParse(string value, out bool succeeded) {
            short parsedValue;
            // NumberStyles.Integer accepts surrounding white space and a leading sign but no group
            // separators; "40000" lies beyond short's -32768 to 32767, so succeeded is false and
            // the result is a boxed 0.
            succeeded = short.TryParse(value, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out parsedValue);
            return parsedValue;
        }
        
        internal override object Parse(string value) {
            // Throws OverflowException or FormatException for those same inputs.
            return short.Parse(value, NumberStyles.Integer, NumberFormatInfo.InvariantInfo);
        }
        
        internal override string Serialize(object instance) {
            return ((short)(instance)).ToString(NumberFormatInfo.InvariantInfo);
        }
    }
}
