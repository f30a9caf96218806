/*
 * Open mode of an ObjectSpace; CheckReadOnly throws when it is ReadOnly.
 */
namespace MP.Karvonite {
    
    public enum ObjectSpaceOpenMode {
        
        ReadOnly,
        
        ReadWrite,
    }
}
