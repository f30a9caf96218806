/*
 * Converts decimal values to and from invariant-culture text, so a stored "1.5" reads the same on
 * every machine.
 */
namespace MP.Karvonite.PersistenceBoundaries {
    using System.Globalization;
    
    
    internal sealed class DecimalPredefinedType : PredefinedType {
        
        internal DecimalPredefinedType(int id) : 
                base(id, typeof(decimal)) {
        }
        
        internal override bool CanTryParse {
            get {
                return true;
            }
        }
        
        internal override object TryParse(string value, out bool succeeded) {
            decimal parsedValue;
            // NumberStyles.Number allows a sign, a '.' and ',' group separators but no exponent:
            // "1,234.5" parses, while "1e3" fails and returns a boxed 0.
            succeeded = decimal.TryParse(value, NumberStyles.Number, NumberFormatInfo.InvariantInfo, out parsedValue);
            return parsedValue;
        }
        
        internal override object Parse(string value) {
            return decimal.Parse(value, NumberStyles.Number, NumberFormatInfo.InvariantInfo);
        }
        
        internal override string Serialize(object instance) {
            // Trailing zeros are kept, so 1.50m is stored as "1.50".
            return ((decimal)(instance)).ToString(NumberFormatInfo.InvariantInfo);
        }
    }
}
