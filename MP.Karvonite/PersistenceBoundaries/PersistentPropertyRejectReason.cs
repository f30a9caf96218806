/*
 * Reasons a property can be refused as a persistent member, including ReadOnly and
 * ExplicitInterfaceMember; None, the first member, is the default value.
 */
namespace MP.Karvonite.PersistenceBoundaries {
    
    internal enum PersistentPropertyRejectReason {
        
        None,
        
        ReadOnly,
        
        Static,
        
        ExplicitInterfaceMember,
        
        MultidimensionalArray,
        
        JaggedArray,
        
        UnsupportedCollectionItemType,
        
        UnsupportedDictionaryKeyType,
        
        UnsupportedDictionaryValueType,
        
        UnsupportedType,
    }
}
