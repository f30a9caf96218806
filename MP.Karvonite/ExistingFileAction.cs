/*
 * The two choices for a file that already exists: Abort or Overwrite.
 */
namespace MP.Karvonite {
    
    public enum ExistingFileAction {
        
        Abort,
        
        Overwrite,
    }
}
