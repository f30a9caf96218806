/*
 * Open or closed state that CheckOpen and CheckClosed test before an operation.
 */
namespace MP.Karvonite {
    
    public enum ObjectSpaceState {
        
        Closed,
        
        Open,
    }
}
