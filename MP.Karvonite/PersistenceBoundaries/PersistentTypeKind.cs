/*
 * Kind of a persistent type; PersistentStructure passes Structure to its base.
 */
namespace MP.Karvonite.PersistenceBoundaries {
    
    internal enum PersistentTypeKind {
        
        Class,
        
        Structure,
    }
}
