/*
 * Reasons a field can be refused as a persistent member; None, the first member, is the enum's
 * default value.
 */
namespace MP.Karvonite.PersistenceBoundaries {
    
    internal enum PersistentFieldRejectReason {
        
        None,
        
        Literal,
        
        Static,
        
        MultidimensionalArray,
        
        JaggedArray,
        
        UnsupportedCollectionItemType,
        
        UnsupportedDictionaryKeyType,
        
        UnsupportedDictionaryValueType,
        
        UnsupportedType,
    }
}
