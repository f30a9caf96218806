namespace MP.Karvonite.PersistenceBoundaries {
    
    /// <summary>
    /// How a data member or collection item is stored. None until the member is initialized.
    /// </summary>
    internal enum CompliantTypeKind {
        
        None,
        
        PredefinedType,
        
        Enumeration,
        
        Class,
        
        Structure,
        
        Collection,
        
        Dictionary,
    }
}
