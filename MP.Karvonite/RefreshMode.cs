/*
 * Refresh choices; KeepChanges is the only member and so the default value.
 */
namespace MP.Karvonite {
    
    public enum RefreshMode {
        
        KeepChanges,
    }
}
