/*
 * Converts ushort values to and from invariant-culture integer text.
 */
namespace MP.Karvonite.PersistenceBoundaries {
    using System.Globalization;
    
    
    internal sealed class UInt16PredefinedType : PredefinedType {
        
        internal UInt16PredefinedType(int id) : 
                base(id, typeof(ushort)) {
        }
        
        internal override bool CanTryParse {
            get {
                return true;
            }
        }
        
        internal override object TryParse(string value, out bool succeeded) {
            ushort parsedValue;
            // Only 0 to 65535 fit: "-1" or "70000" leave succeeded false and a boxed 0, and
            // "1,000" fails since NumberStyles.Integer allows no group separators.
            succeeded = ushort.TryParse(value, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out parsedValue);
            return parsedValue;
        }
        
        internal override object Parse(string value) {
            // Throws OverflowException or FormatException for those same inputs.
            return ushort.Parse(value, NumberStyles.Integer, NumberFormatInfo.InvariantInfo);
        }
        
        internal override string Serialize(object instance) {
            return ((ushort)(instance)).ToString(NumberFormatInfo.InvariantInfo);
        }
    }
}
