namespace MP.Karvonite.PersistenceBoundaries {
    
    /// <summary>
    /// Enumerations and predefined types are refused as persistent types but accepted as data member types.
    /// </summary>
    internal enum PersistenceRuleContext {
        
        Type,
        
        DataMember,
    }
}
