/*
 * Guards that throw InvalidOperationException when an ObjectLibrary is in the wrong open state or
 * is read-only, plus a rounding helper for chunk sizes.
 */
namespace MP.Karvonite {
    using System;
    using MP.Karvonite.PersistenceBoundaries;

    internal static class ObjectLibraryHelper {

        internal static void CheckClosed(ObjectLibrary objectLibrary) {
            if ((objectLibrary.IsOpen == true)) {
                throw new System.InvalidOperationException("Object library is open.");
            }
        }

        internal static void CheckOpen(ObjectLibrary objectLibrary) {
            if ((objectLibrary.IsOpen == false)) {
                throw new System.InvalidOperationException("Object library is closed.");
            }
        }

        internal static void CheckReadWriteAccessMode(ObjectLibrary objectLibrary) {
            if ((objectLibrary.AccessMode == ObjectLibraryAccessMode.ReadOnly)) {
                throw new System.InvalidOperationException("Object library is read-only.");
            }
        }

        /// <summary>
        /// Rounds up to the next whole multiple of ObjectLibraryBasicChunkLength and always leaves
        /// room beyond length. With chunk length B, lengths 0 and B-1 both give B, and a length of
        /// B gives 2B.
        /// </summary>
        internal static long GetOptimalChunkCapacity(long length) {
            return (((length / ObjectLibrary.ObjectLibraryBasicChunkLength) + 1) * ObjectLibrary.ObjectLibraryBasicChunkLength);
        }
    }
}
