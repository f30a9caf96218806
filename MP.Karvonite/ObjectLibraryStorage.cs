/*
 * Makes a new library file: opens it exclusively for read-write, fills in a fresh header, writes
 * it, and closes the file even when writing fails.
 */
namespace MP.Karvonite {
    using System;
    using System.IO;
    
    internal static class ObjectLibraryStorage {
        
        /// <summary>
        /// Writes an empty library stamped with the model's Guid, replacing any existing file.
        /// </summary>
        internal static void Create(string path, Guid modelGuid) {
            ObjectLibrary objectLibrary = new ObjectLibrary();
            objectLibrary.Open(path, FileMode.Create, ObjectLibraryAccessMode.ReadWrite, FileShare.None);
            try {
                objectLibrary.ModelGuid = modelGuid;
                // Ids start at 1 because an id of 0 marks an object not yet saved.
                objectLibrary.NextObjectId = 1;
                // No records follow the header yet.
                objectLibrary.UsedLength = ObjectLibrary.HeaderLength;
                objectLibrary.WriteHeader();
            }
            finally {
                objectLibrary.Close();
            }
        }
    }
}
