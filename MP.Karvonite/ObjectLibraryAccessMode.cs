/*
 * How a library is opened; Open maps ReadWrite to FileAccess.ReadWrite and ReadOnly to
 * FileAccess.Read.
 */
namespace MP.Karvonite {
    
    internal enum ObjectLibraryAccessMode {
        
        ReadOnly,
        
        ReadWrite,
    }
}
