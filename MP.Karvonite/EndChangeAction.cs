/*
 * Enumeration whose only value, Commit, says how a change ends.
 */
namespace MP.Karvonite {
    
    public enum EndChangeAction {
        
        Commit,
    }
}
