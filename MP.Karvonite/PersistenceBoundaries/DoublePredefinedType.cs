namespace MP.Karvonite.PersistenceBoundaries {
    using System;
    using System.Globalization;
    
    
    internal sealed class DoublePredefinedType : PredefinedType {
        
        internal DoublePredefinedType(int id) : 
                base(id, typeof(double)) {
        }
        
        internal override bool CanTryParse {
            get {
                return true;
            }
        }
        
        /// <summary>
        /// Accepts double syntax with invariant culture. On failure, succeeded is false and the
        /// boxed value is 0.
        /// </summary>
        internal override object TryParse(string value, out bool succeeded) {
            double parsedValue;
            succeeded = Double.TryParse(value, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out parsedValue);
            return parsedValue;
        }
        
        internal override object Parse(string value) {
            return Double.Parse(value, NumberFormatInfo.InvariantInfo);
        }
        
        /// <summary>
        /// The round-trip format, so the stored text parses back to the same value.
        /// </summary>
        internal override string Serialize(object instance) {
            return ((double)(instance)).ToString("R", NumberFormatInfo.InvariantInfo);
        }
    }
}
