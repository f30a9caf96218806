/*
 * Presents the persistent objects of one object library file as a collection of objects. The
 * persistence model is built once in the constructor; Open creates an ObjectSlotProcessor for a
 * file and Close discards it. The processor and the state field together decide whether a member
 * works or falls back to a default. Collection reads, Add, Remove, Save and the undo calls all
 * forward to that processor and its UndoService, and most mutating calls first require an open,
 * writable space. EnableConcurrency must be set before Open, because its value is handed to the
 * processor there.
 */
namespace MP.Karvonite {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    
    public sealed class ObjectSpace : ICollection<object>, ICollection {
        
        /// <summary>
        /// Read at Open and required by Refresh; the setter refuses changes while the space is
        /// open.
        /// </summary>
        private bool enableConcurrency;
        
        private string fileName;
        
        private ObjectSpaceOpenMode openMode;
        
        private readonly PersistenceBoundaries.PersistenceModel persistenceModel;
        
        private readonly string persistenceModelName;
        
        private readonly string persistenceModelAssemblyName;

        /// <summary>
        /// Null whenever the space is closed: Open creates it and Close clears it. Members that
        /// read it without a state check test it for null first.
        /// </summary>
        private ObjectSlotProcessor processor;

        private ObjectSpaceState state = ObjectSpaceState.Closed;

        /// <summary>
        /// Shared result for enumeration while closed. It is returned directly, so no caller of
        /// GetPublicObjectList may add to it.
        /// </summary>
        private static readonly List<object> emptyList = new List<object>();
        
        public ObjectSpace(string persistenceModelName, string assemblyName) {
            ValidationHelper.CheckArgumentString(persistenceModelName, "persistenceModelName");
            ValidationHelper.CheckArgumentString(assemblyName, "assemblyName");
            // Only simple names pass: "MyModels" is accepted, while "MyModels.dll" or a display
            // name containing a comma is rejected. The check runs on the untrimmed string.
            if (((assemblyName.Contains(",") || assemblyName.Contains("."))))
            {
                throw new System.ArgumentException("The name of the assembly is not a simple name. For example, the simple n" +
                        "ame of a single-file assembly named MyAssembly.dll is MyAssembly. Do not use the" +
                        " full name, also known as display name.", "assemblyName");
            }
            this.persistenceModelName = persistenceModelName.Trim();
            this.persistenceModelAssemblyName = assemblyName.Trim();
            // The model is fixed for the life of this object and is reused by every Open,
            // CreateObjectLibrary and Dump.
            this.persistenceModel = PersistenceBoundaries.PersistenceModelHelper.CreatePersistenceModel(this.persistenceModelName, this.persistenceModelAssemblyName);
        }
        
        /// <summary>
        /// Each enumeration walks a freshly built list, so removing objects inside a foreach does
        /// not disturb it.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
            return this.GetPublicObjectList().GetEnumerator();
        }
        
        IEnumerator<object> IEnumerable<object>.GetEnumerator() {
            return this.GetPublicObjectList().GetEnumerator();
        }
        
        /// <summary>
        /// Copies nothing, without an error, when the space is not open.
        /// </summary>
        void ICollection.CopyTo(Array array, int index) {
            if ((this.State == ObjectSpaceState.Open)) {
                IList list = this.GetPublicObjectList();
                list.CopyTo(array, index);
            }
        }
        
        bool ICollection.IsSynchronized {
            get {
                return false;
            }
        }
        
        object ICollection.SyncRoot {
            get {
                return this;
            }
        }
        
        /// <summary>
        /// Builds a new list of public objects on every call, so Count, CopyTo and enumeration each
        /// pay for a full walk of the processor's objects.
        /// </summary>
        private List<object> GetPublicObjectList() {
            if ((this.State == ObjectSpaceState.Closed))
            {
                return emptyList;
            }
            return new List<object>(this.processor.EnumerateObjects(ObjectSlotFilter.PublicOnly));
        }
        
        /// <summary>
        /// Shared by Save and Dump. When close is true, the finally block closes the space, so even
        /// a failed save leaves it Closed with the processor released.
        /// </summary>
        private void SaveCore(Action<int> onProgress, bool close) {
            ObjectSpaceHelper.CheckOpen(this);
            ObjectSpaceHelper.CheckReadOnly(this);
            try {
                if (close) {
                    this.processor.SaveAndClose(onProgress);
                }
                else {
                    this.processor.Save(onProgress);
                }
            }
            finally {
                if (close) {
                    this.Close();
                }
            }
        }
        
        internal ObjectSpaceOpenMode OpenMode {
            get {
                return this.openMode;
            }
        }
        
        public void Add(object item) {
            ObjectSpaceHelper.CheckOpen(this);
            ObjectSpaceHelper.CheckReadOnly(this);
            this.processor.Add(item);
        }
        
        public int BeginChange() {
            return this.BeginChange(null, null);
        }
        
        public int BeginChange(string description) {
            return this.BeginChange(description, null);
        }
        
        /// <summary>
        /// A call with a single string argument binds to BeginChange(string), not to this overload,
        /// so a lone string is always taken as a description.
        /// </summary>
        public int BeginChange(params object[] items) {
            return this.BeginChange(null, items);
        }
        
        /// <summary>
        /// Opens a change block on the undo service and returns the nesting level read after that
        /// call, so the caller sees how deep the blocks now are.
        /// </summary>
        public int BeginChange(string description, params object[] items) {
            ObjectSpaceHelper.CheckOpen(this);
            ObjectSpaceHelper.CheckReadOnly(this);
            this.processor.UndoService.BeginChange(description, items);
            return this.processor.UndoService.NestingLevel;
        }
        
        /// <summary>
        /// False while closed, because the processor is then null.
        /// </summary>
        public bool CanRedo {
            get {
                if (this.processor == null || this.processor.UndoService == null)
                {
                    return false;
                }
                return processor.UndoService.CanRedo;
            }
        }
        
        public bool CanUndo {
            get {
                if (this.processor == null || processor.UndoService == null)
                {
                    return false;
                }
                return processor.UndoService.CanUndo;
            }
        }
        
        public void Clear() {
            ObjectSpaceHelper.CheckOpen(this);
            ObjectSpaceHelper.CheckReadOnly(this);
            // Copies the public objects first so that removing them does not change the sequence
            // being walked. Each removal goes through Remove and its checks.
            List<object> list = new List<object>(this);
            for (int i = 0; (i < list.Count); i++)
            {
                this.Remove(list[i]);
            }
        }
        
        /// <summary>
        /// Does nothing when closed, unlike the undo calls, which require an open space.
        /// </summary>
        public void ClearUndo() {
            if ((this.processor != null && this.processor.UndoService != null)) {
                this.processor.UndoService.Clear();
            }
        }
        
        /// <summary>
        /// Calling Close on a closed space does nothing. The openMode field keeps its last value,
        /// but IsReadOnly still reports true because processor is null.
        /// </summary>
        public void Close() {
            if ((State == ObjectSpaceState.Open)) {
                processor.Close();
                processor = null;
                fileName = null;
                state = ObjectSpaceState.Closed;
            }
        }
        
        /// <summary>
        /// Requires a closed space; the helper receives the model's names rather than the built
        /// model.
        /// </summary>
        public void CompactObjectLibrary(string path) {
            ObjectSpaceHelper.CheckClosed(this);
            ObjectSpaceHelper.CompactObjectLibrary(this, this.persistenceModelName, this.persistenceModelAssemblyName, path);
        }
        
        /// <summary>
        /// A null item throws even while the space is closed; otherwise a closed space reports
        /// false without touching the processor.
        /// </summary>
        public bool Contains(object item) {
            if ((item == null))
            {
                throw new System.ArgumentNullException("item");
            }
            return ((State != ObjectSpaceState.Closed) 
                        && this.processor.Contains(item, ObjectSlotFilter.PublicOnly));
        }
        
        public void CopyTo(object[] array, int arrayIndex) {
            if ((State == ObjectSpaceState.Open)) {
                IList list = this.GetPublicObjectList();
                list.CopyTo(array, arrayIndex);
            }
        }
        
        /// <summary>
        /// Zero while closed, because the shared empty list is what gets counted.
        /// </summary>
        public int Count {
            get {
                return GetPublicObjectList().Count;
            }
        }
        
        /// <summary>
        /// Needs no particular state. With ExistingFileAction.Abort, an existing file raises
        /// IOException; with any other valid action, the storage is created at path and stamped
        /// with the model's Guid.
        /// </summary>
        public void CreateObjectLibrary(string path, ExistingFileAction existingFileAction) {
            ValidationHelper.CheckPath(path, "path");
            ValidationHelper.CheckExistingFileAction(existingFileAction, "existingFileAction");
            if ((existingFileAction == ExistingFileAction.Abort 
                        && System.IO.File.Exists(path)))
            {
                throw new System.IO.IOException("Object library file already exists.");
            }
            ObjectLibraryStorage.Create(path, persistenceModel.Guid);
        }
        
        public void Dump(string path, IEnumerable<object> items) {
            this.Dump(path, items, null);
        }
        
        /// <summary>
        /// Requires a closed space, because Dump opens the new library itself; a null items
        /// sequence produces an empty library.
        /// </summary>
        public void Dump(string path, IEnumerable<object> items, Action<int> onProgress) {
            // Creates the file, overwriting any existing one, opens it read-write, then adds the
            // items and saves and closes, so the space is closed again afterward.
            ObjectSpaceHelper.CheckClosed(this);
            this.CreateObjectLibrary(path, ExistingFileAction.Overwrite);
            this.Open(path, ObjectSpaceOpenMode.ReadWrite);
            if ((items != null)) {
                foreach (object item in items)
                {
                    Add(item);
                }
            }
            // Because close is true, the space ends Closed even when saving throws.
            SaveCore(onProgress, true);
        }
        
        public bool EnableConcurrency {
            get {
                return enableConcurrency;
            }
            set {
                // Setting the value while closed always succeeds, and it takes effect at the next
                // Open.
                if ((State == ObjectSpaceState.Open))
                {
                    throw new System.InvalidOperationException("The EnableConcurrency property can be set only while the ObjectSpace" +
                            " is closed.");
                }
                enableConcurrency = value;
            }
        }
        
        public void EndChange() {
            this.EndChange(EndChangeAction.Commit);
        }
        
        public void EndChange(EndChangeAction endChangeAction) {
            ObjectSpaceHelper.CheckOpen(this);
            ObjectSpaceHelper.CheckReadOnly(this);
            // Like BeginChange, this requires an open, writable space, so blocks cannot be ended
            // after Close.
            this.processor.UndoService.EndChange(endChangeAction);
        }
        
        /// <summary>
        /// Returns null rather than an empty array while closed, so callers must check before
        /// iterating.
        /// </summary>
        public string[] GetRedoList() {
            if ((this.processor == null || this.processor.UndoService == null)) {
                return null;
            }
            return this.processor.UndoService.GetRedoList();
        }
        
        public string FileName {
            get {
                return fileName;
            }
        }
        
        public string[] GetUndoList() {
            if ((this.processor == null || this.processor.UndoService == null)) {
                return null;
            }
            return this.processor.UndoService.GetUndoList();
        }
        
        /// <summary>
        /// Unlike CanUndo and GetUndoList, this throws instead of returning a default when the
        /// space is closed.
        /// </summary>
        public bool HasChanges() {
            ObjectSpaceHelper.CheckOpen(this);
            return processor.HasChanges();
        }
        
        public bool HasRemoteChanges() {
            ObjectSpaceHelper.CheckOpen(this);
            return processor.HasRemoteChanges();
        }
        
        /// <summary>
        /// True while closed, because processor is null, and true when the space was opened with
        /// ObjectSpaceOpenMode.ReadOnly.
        /// </summary>
        public bool IsReadOnly {
            get {
                return (processor == null || openMode == ObjectSpaceOpenMode.ReadOnly);
            }
        }
        
        public void Open(string path, ObjectSpaceOpenMode openMode) {
            this.Open(path, openMode, null);
        }
        
        /// <summary>
        /// Stores the path and mode before building the processor. If the processor constructor
        /// throws, state stays Closed, but fileName and openMode already hold the new values.
        /// </summary>
        public void Open(string path, ObjectSpaceOpenMode openMode, Action<int> onProgress) {
            ValidationHelper.CheckPath(path, "path");
            ValidationHelper.CheckObjectSpaceMode(openMode, "openMode");
            if ((State == ObjectSpaceState.Open)) {
                throw new System.InvalidOperationException("The ObjectSpace is already open.");
            }
            this.fileName = path;
            this.openMode = openMode;
            // Only ReadWrite passes true as the writable flag; EnableConcurrency and onProgress
            // are fixed here for the whole session.
            this.processor = 
                    new ObjectSlotProcessor(this.persistenceModel, path, (openMode == ObjectSpaceOpenMode.ReadWrite), this.EnableConcurrency, onProgress);
            this.state = ObjectSpaceState.Open;
        }
        
        public MP.Karvonite.PersistenceBoundaries.PersistenceModel PersistenceModel {
            get {
                return persistenceModel;
            }
        }
        
        public void Redo() {
            this.Redo(false);
        }
        
        public void Redo(bool discardBlock) {
            ObjectSpaceHelper.CheckOpen(this);
            ObjectSpaceHelper.CheckReadOnly(this);
            this.processor.UndoService.Redo(discardBlock);
        }
        
        public void Refresh() {
            this.Refresh(RefreshMode.KeepChanges);
        }
        
        /// <summary>
        /// Checks run in order: open, valid mode, then concurrency enabled. A space opened without
        /// EnableConcurrency can refresh only after it is closed, the property is set and it is
        /// opened again.
        /// </summary>
        public void Refresh(RefreshMode refreshMode) {
            ObjectSpaceHelper.CheckOpen(this);
            ValidationHelper.CheckRefreshMode(refreshMode, "refreshMode");
            if ((this.enableConcurrency == false)) {
                throw new System.InvalidOperationException("Concurrency is not enabled. Use the EnableConcurrency property to enabl" +
                        "ed or disable concurrency features.");
            }
            this.processor.Refresh(refreshMode);
        }
        
        public bool Remove(object item) {
            ObjectSpaceHelper.CheckOpen(this);
            ObjectSpaceHelper.CheckReadOnly(this);
            ObjectSlot slot = this.processor.Remove(item, ObjectSlotFilter.PublicOnly);
            // True only when the processor returned a slot, meaning the item was found among the
            // public objects and removed.
            return ((slot == null) == false);
        }
        
        public void Save() {
            this.Save(null);
        }
        
        public void Save(Action<int> onProgress) {
            SaveCore(onProgress, false);
        }
        
        public ObjectSpaceState State {
            get {
                return state;
            }
        }
        
        public void Undo() {
            this.Undo(false);
        }
        
        /// <summary>
        /// The parameterless Undo passes false for discardBlock; the flag goes straight to the undo
        /// service.
        /// </summary>
        public void Undo(bool discardBlock) {
            ObjectSpaceHelper.CheckOpen(this);
            ObjectSpaceHelper.CheckReadOnly(this);
            this.processor.UndoService.Undo(discardBlock);
        }
    }
}
