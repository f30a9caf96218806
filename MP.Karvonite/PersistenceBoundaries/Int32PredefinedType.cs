/*
 * Converts int values to and from invariant-culture integer text.
 */
namespace MP.Karvonite.PersistenceBoundaries {
    using System.Globalization;
    
    
    internal sealed class Int32PredefinedType : PredefinedType {
        
        internal Int32PredefinedType(int id) : 
                base(id, typeof(int)) {
        }
        
        internal override bool CanTryParse {
            get {
                return true;
            }
        }
        
        internal override object TryParse(string value, out bool succeeded) {
            int parsedValue;
            // "1,000" fails because NumberStyles.Integer allows no group separators, and values
            // outside -2147483648 to 2147483647 fail too; either way the boxed result is 0.
            succeeded = int.TryParse(value, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out parsedValue);
            return parsedValue;
        }
        
        internal override object Parse(string value) {
            // Throws FormatException or OverflowException where TryParse would fail.
            return int.Parse(value, NumberStyles.Integer, NumberFormatInfo.InvariantInfo);
        }
        
        internal override string Serialize(object instance) {
            return ((int)(instance)).ToString(NumberFormatInfo.InvariantInfo);
        }
    }
}
