/*
 * Immutable record that pairs an object instance with its PersistentClass and a Parent object, all
 * set once by the constructor.
 */
namespace MP.Karvonite {
    using MP.Karvonite.PersistenceBoundaries;
    
    internal sealed class ObjectGraphNode {
        
        internal readonly object Instance;
        
        internal readonly object Parent;
        
        internal readonly PersistentClass PersistentClass;
        
        internal ObjectGraphNode(object instance, PersistentClass persistentClass, object parent) {
            Instance = instance;
            PersistentClass = persistentClass;
            Parent = parent;
        }
    }
}
