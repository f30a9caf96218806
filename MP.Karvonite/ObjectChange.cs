namespace MP.Karvonite {
    using System;
    using System.Collections;
    using System.Linq;
    using System.Reflection;
    using MP.Karvonite.PersistenceBoundaries;
    
    /// <summary>
    /// The persistent member values of one object as they were when the change was made; undoing
    /// writes them back. A collection or dictionary member also keeps a copy of its items, which
    /// undoing puts back into the same collection object (into the same elements for an array).
    /// </summary>
    internal sealed class ObjectChange : Change {
        
        internal readonly PersistentClass PersistentClass;
        
        internal readonly object Instance;
        
        private readonly object[] values;
        
        private readonly object[][] items;
        
        internal ObjectChange(PersistentClass persistentClass, object instance) {
            this.PersistentClass = persistentClass;
            this.Instance = instance;
            this.values = new object[persistentClass.AllMembers.Count];
            this.items = new object[this.values.Length][];
            for (int i = 0; (i < this.values.Length); i++) {
                PersistentDataMember member = persistentClass.AllMembers[i];
                this.values[i] = member.GetValue(instance);
                if ((this.values[i] != null 
                            && (member.TypeKind == CompliantTypeKind.Collection || member.TypeKind == CompliantTypeKind.Dictionary))) {
                    this.items[i] = ((IEnumerable)this.values[i]).Cast<object>().ToArray();
                }
            }
        }
        
        protected override void UndoCore() {
            for (int i = 0; (i < this.values.Length); i++) {
                PersistentDataMember member = this.PersistentClass.AllMembers[i];
                member.SetValue(this.Instance, this.values[i]);
                if ((this.items[i] != null)) {
                    RestoreItems(member, this.values[i], this.items[i]);
                }
            }
        }
        
        /// <summary>
        /// A dictionary takes its key/value pairs back through ICollection of KeyValuePair.
        /// </summary>
        private static void RestoreItems(PersistentDataMember member, object collection, object[] items) {
            Array array = collection as Array;
            if ((array != null)) {
                Array.Copy(items, array, items.Length);
                return;
            }
            Type collectionType = PersistenceModelHelper.GetInterface(member.MemberType, typeof(System.Collections.Generic.ICollection<>));
            collectionType.GetMethod("Clear").Invoke(collection, null);
            MethodInfo addMethod = collectionType.GetMethod("Add");
            foreach (object item in items) {
                addMethod.Invoke(collection, new object[] { item });
            }
        }
    }
}
