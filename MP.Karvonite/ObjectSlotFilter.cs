namespace MP.Karvonite {
    
    /// <summary>
    /// Which stored objects a processor lookup sees: only those added as public, or also those
    /// stored because a public object reaches them.
    /// </summary>
    internal enum ObjectSlotFilter {
        
        PublicOnly,
        
        All,
    }
}
