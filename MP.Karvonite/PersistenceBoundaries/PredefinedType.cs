namespace MP.Karvonite.PersistenceBoundaries {
    using System;
    
    
    /// <summary>
    /// A built-in type whose values are stored as text. Each one is registered once in
    /// PredefinedTypes under its fixed id.
    /// </summary>
    internal abstract class PredefinedType {
        
        internal readonly int Id;
        
        internal readonly Type Type;
        
        internal PredefinedType(int id, Type type) {
            this.Id = id;
            this.Type = type;
        }
        
        internal abstract bool CanTryParse {
            get;
        }
        
        internal abstract object TryParse(string value, out bool succeeded);
        
        internal abstract object Parse(string value);
        
        internal abstract string Serialize(object instance);
    }
}
