namespace MP.Karvonite {
    using System;
    using System.Collections.Generic;
    using System.IO;
    
    internal static class ObjectSpaceHelper {
        
        internal static void CheckClosed(ObjectSpace objectSpace) {
            if ((objectSpace.State == ObjectSpaceState.Open)) {
                throw new System.InvalidOperationException("ObjectSpace is open.");
            }
        }
        
        internal static void CheckOpen(ObjectSpace objectSpace) {
            if ((objectSpace.State == ObjectSpaceState.Closed)) {
                throw new System.InvalidOperationException("ObjectSpace is closed.");
            }
        }
        
        internal static void CheckReadOnly(ObjectSpace objectSpace) {
            if ((objectSpace.OpenMode == ObjectSpaceOpenMode.ReadOnly)) {
                throw new System.InvalidOperationException("ObjectSpace is read-only.");
            }
        }
        
        /// <summary>
        /// Reads the public objects through a second, read-only ObjectSpace built from the same
        /// names, dumps them into a temporary file beside the library and puts that file in its
        /// place, so only live records remain.
        /// </summary>
        internal static void CompactObjectLibrary(ObjectSpace objectSpace, string persistenceModelName, string assemblyName, string path) {
            ObjectSpace compactSpace = new ObjectSpace(persistenceModelName, assemblyName);
            compactSpace.Open(path, ObjectSpaceOpenMode.ReadOnly);
            List<object> items = new List<object>(compactSpace);
            compactSpace.Close();
            string temporaryPath = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(path)), Path.GetRandomFileName());
            compactSpace.Dump(temporaryPath, items);
            File.Delete(path);
            File.Move(temporaryPath, path);
        }
    }
}
