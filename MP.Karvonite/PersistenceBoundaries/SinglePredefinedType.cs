/*
 * Converts float values to and from invariant-culture text, so stored strings read back the same
 * under any current culture.
 */
namespace MP.Karvonite.PersistenceBoundaries {
    using System;
    using System.Globalization;
    
    
    internal sealed class SinglePredefinedType : PredefinedType {
        
        internal SinglePredefinedType(int id) : 
                base(id, typeof(float)) {
        }
        
        internal override bool CanTryParse {
            get {
                return true;
            }
        }
        
        /// <summary>
        /// Float style accepts a decimal point and an exponent, so "1.5E3" gives 1500; on failure,
        /// succeeded is false and 0 is returned.
        /// </summary>
        internal override object TryParse(string value, out bool succeeded) {
            float parsedValue;
            succeeded = Single.TryParse(value, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out parsedValue);
            return parsedValue;
        }
        
        internal override object Parse(string value) {
            return Single.Parse(value, NumberFormatInfo.InvariantInfo);
        }
        
        /// <summary>
        /// The "R" round-trip format writes enough digits for parsing to restore the same float;
        /// for example, 0.1f is written as "0.1".
        /// </summary>
        internal override string Serialize(object instance) {
            return ((float)(instance)).ToString("R", NumberFormatInfo.InvariantInfo);
        }
    }
}
