/*
 * Converts uint values to and from invariant-culture integer text.
 */
namespace MP.Karvonite.PersistenceBoundaries {
    using System.Globalization;
    
    
    internal sealed class UInt32PredefinedType : PredefinedType {
        
        internal UInt32PredefinedType(int id) : 
                base(id, typeof(uint)) {
        }
        
        internal override bool CanTryParse {
            get {
                return true;
            }
        }
        
        internal override object TryParse(string value, out bool succeeded) {
            uint parsedValue;
            // Only 0 to 4294967295 fit: "-1" or "5000000000" leave succeeded false and a boxed 0,
            // and "1,000" fails since NumberStyles.Integer allows no group separators.
            succeeded = uint.TryParse(value, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out parsedValue);
            return parsedValue;
        }
        
        internal override object Parse(string value) {
            // Throws OverflowException or FormatException for those same inputs.
            return uint.Parse(value, NumberStyles.Integer, NumberFormatInfo.InvariantInfo);
        }
        
        internal override string Serialize(object instance) {
            return ((uint)(instance)).ToString(NumberFormatInfo.InvariantInfo);
        }
    }
}
