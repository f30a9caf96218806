namespace MP.Karvonite {
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using MP.Karvonite.PersistenceBoundaries;
    
    /// <summary>
    /// Keeps one open library's objects in slots. Public slots are the objects added to the
    /// space; the others are stored because a public object reaches them. Each slot remembers the
    /// record last read or written, so a save writes only what differs.
    /// </summary>
    internal sealed class ObjectSlotProcessor {
        
        private readonly bool enableConcurrency;
        
        private readonly ObjectLibrary library = new ObjectLibrary();
        
        private readonly PersistenceModel persistenceModel;
        
        private readonly Dictionary<int, PersistentClass> persistentClasses = new Dictionary<int, PersistentClass>();
        
        /// <summary>
        /// The records before this position have been read.
        /// </summary>
        private long readLength = ObjectLibrary.HeaderLength;
        
        /// <summary>
        /// The header's save counter as this space last read or wrote it.
        /// </summary>
        private int saveCounter;
        
        private Dictionary<object, ObjectSlot> slots = new Dictionary<object, ObjectSlot>(ReferenceComparer.Instance);
        
        private readonly UndoService undoService;
        
        /// <summary>
        /// Without concurrency a read-write open holds the file for itself and read-only opens
        /// share reading; with it the file is shared for reading and writing.
        /// </summary>
        internal ObjectSlotProcessor(PersistenceModel persistenceModel, string path, bool readWrite, bool enableConcurrency, Action<int> onProgress) {
            this.persistenceModel = persistenceModel;
            this.enableConcurrency = enableConcurrency;
            this.undoService = new UndoService(persistenceModel);
            foreach (PersistentClass persistentClass in persistenceModel.Classes) {
                persistentClasses.Add(persistentClass.Id, persistentClass);
            }
            FileShare fileShare = (enableConcurrency ? FileShare.ReadWrite : (readWrite ? FileShare.None : FileShare.Read));
            library.Open(path, FileMode.Open, (readWrite ? ObjectLibraryAccessMode.ReadWrite : ObjectLibraryAccessMode.ReadOnly), fileShare);
            try {
                library.ReadHeader();
                if ((library.ModelGuid != persistenceModel.Guid)) {
                    throw new System.IO.InvalidDataException("The object library was not created for this persistence model.");
                }
                Load(onProgress);
            }
            catch {
                library.Close();
                throw;
            }
        }
        
        internal UndoService UndoService {
            get {
                return undoService;
            }
        }
        
        /// <summary>
        /// Stores the item as public, and every object it reaches that is not stored yet as
        /// non-public. An item already stored becomes public again.
        /// </summary>
        internal void Add(object item) {
            foreach (ObjectGraphNode node in WalkObjectGraph(new object[] { item })) {
                if ((slots.ContainsKey(node.Instance) == false)) {
                    slots.Add(node.Instance, new ObjectSlot(0, node.PersistentClass, node.Instance, false));
                }
            }
            slots[item].IsPublic = true;
        }
        
        /// <summary>
        /// Does nothing when the library is already closed.
        /// </summary>
        internal void Close() {
            library.Close();
        }
        
        internal bool Contains(object item, ObjectSlotFilter filter) {
            return (FindSlot(item, filter) != null);
        }
        
        internal IEnumerable<object> EnumerateObjects(ObjectSlotFilter filter) {
            foreach (ObjectSlot slot in slots.Values) {
                if ((filter == ObjectSlotFilter.All || slot.IsPublic)) {
                    yield return slot.Instance;
                }
            }
        }
        
        /// <summary>
        /// True when an object was added, removed, is no longer reached, or has member values that
        /// differ from the record last read or written for it.
        /// </summary>
        internal bool HasChanges() {
            List<ObjectGraphNode> nodes = WalkObjectGraph(EnumerateObjects(ObjectSlotFilter.PublicOnly));
            if ((nodes.Count != slots.Count || nodes.Exists(node => (slots.ContainsKey(node.Instance) == false)))) {
                return true;
            }
            foreach (ObjectSlot slot in slots.Values) {
                if ((IsUnchanged(slot, ObjectSlotSerializer.Serialize(slot, slots)) == false)) {
                    return true;
                }
            }
            return false;
        }
        
        internal bool HasRemoteChanges() {
            library.ReadHeader();
            return (library.SaveCounter != saveCounter);
        }
        
        /// <summary>
        /// Brings in the records saved since this space last read; objects this space changed and
        /// has not saved keep their values.
        /// </summary>
        internal void Refresh(RefreshMode refreshMode) {
            Load(null);
        }
        
        /// <summary>
        /// Takes the item out of the public set; Save drops it from the file when no public object
        /// reaches it any more. Returns the slot, or null when the filter finds none.
        /// </summary>
        internal ObjectSlot Remove(object item, ObjectSlotFilter filter) {
            ObjectSlot slot = FindSlot(item, filter);
            if ((slot != null && slot.IsPublic)) {
                slot.IsPublic = false;
                if ((undoService.NestingLevel > 0)) {
                    undoService.AddChange(new ObjectRemovalChange(this, item));
                }
            }
            return slot;
        }
        
        /// <summary>
        /// Under the header lock (with concurrency), reads the header again, gives new objects ids
        /// from its next free id, appends the records of new and changed objects and removal
        /// records for stored objects no longer reached, and bumps the save counter.
        /// </summary>
        internal void Save(Action<int> onProgress) {
            if (enableConcurrency) {
                library.Lock();
            }
            try {
                library.ReadHeader();
                List<ObjectGraphNode> nodes = WalkObjectGraph(EnumerateObjects(ObjectSlotFilter.PublicOnly));
                HashSet<object> reached = new HashSet<object>(nodes.Select(node => node.Instance), ReferenceComparer.Instance);
                BinaryWriter writer = new BinaryWriter(new MemoryStream());
                Dictionary<object, ObjectSlot> liveSlots = new Dictionary<object, ObjectSlot>(ReferenceComparer.Instance);
                foreach (ObjectSlot slot in slots.Values) {
                    if (reached.Contains(slot.Instance)) {
                        liveSlots.Add(slot.Instance, slot);
                    }
                    else if ((slot.Id != 0)) {
                        WriteRecord(writer, ObjectSlotSerializer.SerializeRemoval(slot.Id));
                    }
                }
                foreach (ObjectGraphNode node in nodes) {
                    if ((liveSlots.ContainsKey(node.Instance) == false)) {
                        liveSlots.Add(node.Instance, new ObjectSlot(0, node.PersistentClass, node.Instance, false));
                    }
                }
                slots = liveSlots;
                foreach (ObjectSlot slot in slots.Values) {
                    if ((slot.Id == 0)) {
                        slot.Id = library.NextObjectId;
                        library.NextObjectId = (library.NextObjectId + 1);
                    }
                }
                List<KeyValuePair<ObjectSlot, byte[]>> written = new List<KeyValuePair<ObjectSlot, byte[]>>();
                int lastPercentage = -1;
                int done = 0;
                foreach (ObjectSlot slot in slots.Values) {
                    byte[] record = ObjectSlotSerializer.Serialize(slot, slots);
                    if ((IsUnchanged(slot, record) == false)) {
                        WriteRecord(writer, record);
                        written.Add(new KeyValuePair<ObjectSlot, byte[]>(slot, record));
                    }
                    done = (done + 1);
                    ReportProgress(onProgress, ref lastPercentage, done, slots.Count);
                }
                if ((writer.BaseStream.Length > 0)) {
                    library.Append(((MemoryStream)(writer.BaseStream)).ToArray());
                    // Another space's save since this one last read leaves the counter and read
                    // position behind, so HasRemoteChanges and Refresh still see that save.
                    bool current = (library.SaveCounter == saveCounter);
                    library.SaveCounter = (library.SaveCounter + 1);
                    library.WriteHeader();
                    if (current) {
                        saveCounter = library.SaveCounter;
                        readLength = library.UsedLength;
                    }
                }
                foreach (KeyValuePair<ObjectSlot, byte[]> entry in written) {
                    entry.Key.Record = entry.Value;
                }
                ReportProgress(onProgress, ref lastPercentage, 1, 1);
            }
            finally {
                if (enableConcurrency) {
                    library.Unlock();
                }
            }
        }
        
        internal void SaveAndClose(Action<int> onProgress) {
            Save(onProgress);
            Close();
        }
        
        private ObjectSlot FindSlot(object item, ObjectSlotFilter filter) {
            ObjectSlot slot;
            if ((slots.TryGetValue(item, out slot) && (filter == ObjectSlotFilter.All || slot.IsPublic))) {
                return slot;
            }
            return null;
        }
        
        private PersistentClass GetPersistentClass(object item) {
            persistenceModel.CheckObject(item);
            return persistenceModel.Classes.Find(item.GetType());
        }
        
        private static bool IsUnchanged(ObjectSlot slot, byte[] record) {
            return (slot.Record != null && slot.Record.SequenceEqual(record));
        }
        
        /// <summary>
        /// Reads the records from the read position to the used length; the last record of an id
        /// wins. One instance is made per new id, and references resolve to the slots' instances.
        /// </summary>
        private void Load(Action<int> onProgress) {
            library.ReadHeader();
            BinaryReader reader = new BinaryReader(new MemoryStream(library.Read(readLength, ((int)(library.UsedLength - readLength)))));
            Dictionary<int, byte[]> records = new Dictionary<int, byte[]>();
            while ((reader.BaseStream.Position < reader.BaseStream.Length)) {
                byte[] record = reader.ReadBytes(reader.ReadInt32());
                records[BitConverter.ToInt32(record, 0)] = record;
            }
            Dictionary<int, ObjectSlot> slotsById = new Dictionary<int, ObjectSlot>();
            HashSet<ObjectSlot> changedSlots = new HashSet<ObjectSlot>();
            foreach (ObjectSlot slot in slots.Values) {
                if ((slot.Id != 0)) {
                    slotsById.Add(slot.Id, slot);
                }
                if ((records.ContainsKey(slot.Id) && (IsUnchanged(slot, ObjectSlotSerializer.Serialize(slot, slots)) == false))) {
                    changedSlots.Add(slot);
                }
            }
            List<KeyValuePair<ObjectSlot, byte[]>> updates = new List<KeyValuePair<ObjectSlot, byte[]>>();
            foreach (KeyValuePair<int, byte[]> record in records) {
                ObjectSlot slot;
                PersistentClass persistentClass;
                slotsById.TryGetValue(record.Key, out slot);
                if ((slot != null && changedSlots.Contains(slot))) {
                    continue;
                }
                int persistentClassId = BitConverter.ToInt32(record.Value, 4);
                if ((persistentClassId == 0)) {
                    if ((slot != null)) {
                        slots.Remove(slot.Instance);
                        slotsById.Remove(slot.Id);
                    }
                    continue;
                }
                if ((slot == null && persistentClasses.TryGetValue(persistentClassId, out persistentClass))) {
                    slot = new ObjectSlot(record.Key, persistentClass, persistentClass.CreateInstance(), false);
                    slots.Add(slot.Instance, slot);
                    slotsById.Add(slot.Id, slot);
                }
                if ((slot != null)) {
                    updates.Add(new KeyValuePair<ObjectSlot, byte[]>(slot, record.Value));
                }
            }
            int lastPercentage = -1;
            for (int i = 0; (i < updates.Count); i++) {
                ObjectSlotSerializer.Deserialize(updates[i].Value, updates[i].Key, slotsById);
                updates[i].Key.Record = updates[i].Value;
                ReportProgress(onProgress, ref lastPercentage, (i + 1), updates.Count);
            }
            ReportProgress(onProgress, ref lastPercentage, 1, 1);
            readLength = library.UsedLength;
            saveCounter = library.SaveCounter;
        }
        
        /// <summary>
        /// Reports whole percentages, each higher than the last.
        /// </summary>
        private static void ReportProgress(Action<int> onProgress, ref int lastPercentage, int done, int total) {
            int percentage = ((done * 100) / total);
            if ((onProgress != null && percentage > lastPercentage)) {
                lastPercentage = percentage;
                onProgress(percentage);
            }
        }
        
        /// <summary>
        /// Walks breadth first from the roots through class members, collection items and
        /// dictionary keys and values; each object the walk meets appears once, roots first.
        /// </summary>
        private List<ObjectGraphNode> WalkObjectGraph(IEnumerable<object> roots) {
            List<ObjectGraphNode> nodes = new List<ObjectGraphNode>();
            HashSet<object> visited = new HashSet<object>(ReferenceComparer.Instance);
            Queue<ObjectGraphNode> pending = new Queue<ObjectGraphNode>();
            foreach (object root in roots) {
                pending.Enqueue(new ObjectGraphNode(root, GetPersistentClass(root), null));
            }
            while ((pending.Count > 0)) {
                ObjectGraphNode node = pending.Dequeue();
                if (visited.Add(node.Instance)) {
                    nodes.Add(node);
                    List<object> referencedObjects = new List<object>();
                    ObjectSlotSerializer.AddReferencedObjects(node.PersistentClass, node.Instance, referencedObjects);
                    foreach (object referencedObject in referencedObjects) {
                        if ((visited.Contains(referencedObject) == false)) {
                            pending.Enqueue(new ObjectGraphNode(referencedObject, GetPersistentClass(referencedObject), node.Instance));
                        }
                    }
                }
            }
            return nodes;
        }
        
        private static void WriteRecord(BinaryWriter writer, byte[] record) {
            writer.Write(record.Length);
            writer.Write(record);
        }
        
        /// <summary>
        /// Compares by reference, so objects that override Equals still get a slot each.
        /// </summary>
        private sealed class ReferenceComparer : IEqualityComparer<object> {
            
            internal static readonly ReferenceComparer Instance = new ReferenceComparer();
            
            bool IEqualityComparer<object>.Equals(object x, object y) {
                return object.ReferenceEquals(x, y);
            }
            
            int IEqualityComparer<object>.GetHashCode(object obj) {
                return RuntimeHelpers.GetHashCode(obj);
            }
        }
    }
}
