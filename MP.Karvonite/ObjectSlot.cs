namespace MP.Karvonite {
    using MP.Karvonite.PersistenceBoundaries;
    
    /// <summary>
    /// One stored object. Id is 0 until the object is first saved; Record holds the record last
    /// read or written for it, or null when there is none.
    /// </summary>
    internal sealed class ObjectSlot {
        
        internal int Id;
        
        internal readonly object Instance;
        
        internal bool IsPublic;
        
        internal readonly PersistentClass PersistentClass;
        
        internal byte[] Record;
        
        internal ObjectSlot(int id, PersistentClass persistentClass, object instance, bool isPublic) {
            Id = id;
            PersistentClass = persistentClass;
            Instance = instance;
            IsPublic = isPublic;
        }
    }
}
