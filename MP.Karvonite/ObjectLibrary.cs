namespace MP.Karvonite {
    using System;
    using System.IO;
    using System.Threading;
    
    /// <summary>
    /// An open library file: a header (tag, model Guid, save counter, next free object id, used
    /// length) followed by object records up to the used length. The file grows in whole chunks.
    /// </summary>
    internal sealed class ObjectLibrary {
        
        internal const int ObjectLibraryBasicChunkLength = 4096;
        
        internal const int HeaderLength = 36;
        
        private const int HeaderTag = 0x42494C4F;
        
        private ObjectLibraryAccessMode accessMode;
        
        private FileStream stream;
        
        internal Guid ModelGuid;
        
        internal int SaveCounter;
        
        internal int NextObjectId;
        
        internal long UsedLength;
        
        internal ObjectLibraryAccessMode AccessMode {
            get {
                return accessMode;
            }
        }
        
        internal bool IsOpen {
            get {
                return (stream != null);
            }
        }
        
        internal void Open(string path, FileMode fileMode, ObjectLibraryAccessMode accessMode, FileShare fileShare) {
            ObjectLibraryHelper.CheckClosed(this);
            FileAccess fileAccess = ((accessMode == ObjectLibraryAccessMode.ReadWrite) ? FileAccess.ReadWrite : FileAccess.Read);
            this.stream = new FileStream(path, fileMode, fileAccess, fileShare);
            this.accessMode = accessMode;
        }
        
        /// <summary>
        /// Does nothing when the library is not open, so it can be called more than once.
        /// </summary>
        internal void Close() {
            if (IsOpen) {
                stream.Dispose();
                stream = null;
            }
        }
        
        internal void ReadHeader() {
            BinaryReader reader = new BinaryReader(new MemoryStream(Read(0, HeaderLength)));
            if ((reader.ReadInt32() != HeaderTag)) {
                throw new System.IO.InvalidDataException("The file is not an object library.");
            }
            ModelGuid = new Guid(reader.ReadBytes(16));
            SaveCounter = reader.ReadInt32();
            NextObjectId = reader.ReadInt32();
            UsedLength = reader.ReadInt64();
        }
        
        internal void WriteHeader() {
            MemoryStream header = new MemoryStream(HeaderLength);
            BinaryWriter writer = new BinaryWriter(header);
            writer.Write(HeaderTag);
            writer.Write(ModelGuid.ToByteArray());
            writer.Write(SaveCounter);
            writer.Write(NextObjectId);
            writer.Write(UsedLength);
            Write(0, header.ToArray());
        }
        
        /// <summary>
        /// Reads count bytes from position; a file shorter than that is not a library.
        /// </summary>
        internal byte[] Read(long position, int count) {
            ObjectLibraryHelper.CheckOpen(this);
            byte[] buffer = new byte[count];
            stream.Position = position;
            int offset = 0;
            while ((offset < count)) {
                int read = stream.Read(buffer, offset, (count - offset));
                if ((read == 0)) {
                    throw new System.IO.InvalidDataException("The file is not an object library.");
                }
                offset = (offset + read);
            }
            return buffer;
        }
        
        /// <summary>
        /// Writes the records after the used length and moves the used length past them; the
        /// header is not written.
        /// </summary>
        internal void Append(byte[] records) {
            Write(UsedLength, records);
            UsedLength = (UsedLength + records.Length);
        }
        
        /// <summary>
        /// Waits while another process holds the header lock.
        /// </summary>
        internal void Lock() {
            ObjectLibraryHelper.CheckOpen(this);
            for (int attempt = 1; ; attempt++) {
                try {
                    stream.Lock(0, HeaderLength);
                    return;
                }
                catch (IOException) when (attempt < 200) {
                    Thread.Sleep(50);
                }
            }
        }
        
        internal void Unlock() {
            ObjectLibraryHelper.CheckOpen(this);
            stream.Unlock(0, HeaderLength);
        }
        
        private void Write(long position, byte[] bytes) {
            ObjectLibraryHelper.CheckOpen(this);
            ObjectLibraryHelper.CheckReadWriteAccessMode(this);
            long length = (position + bytes.Length);
            if ((stream.Length < length)) {
                stream.SetLength(ObjectLibraryHelper.GetOptimalChunkCapacity(length));
            }
            stream.Position = position;
            stream.Write(bytes, 0, bytes.Length);
            stream.Flush();
        }
    }
}
