/*
 * Reasons a system type can be refused as a persistent class or structure; None, the first member,
 * is the enum's default value.
 */
namespace MP.Karvonite.PersistenceBoundaries {
    
    internal enum PersistentTypeRejectReason {
        
        None,
        
        Interface,
        
        Enumeration,
        
        Delegate,
        
        InvalidNamespace,
        
        NonPublicSystemType,
        
        PredefinedType,
        
        ContainsGenericParameters,
        
        GenericType,
        
        NestedType,
        
        Static,
        
        NoDefaultConstructor,
    }
}
