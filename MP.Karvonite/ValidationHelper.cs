/*
 * Guards the arguments of public calls by throwing standard argument exceptions before any work
 * starts. Strings must be non-null and not blank, paths must be non-null and non-empty, and enum
 * values must be named members of their type. The three enum checks all go through one private
 * Enum.IsDefined test, so they share its message and exception type.
 */
namespace MP.Karvonite {
    using System;
    
    /// <summary>
    /// Argument checks shared by the public members of ObjectSpace.
    /// </summary>
    internal static class ValidationHelper {
        
        internal static void CheckArgumentString(string value, string paramName) {
            if ((value == null)) {
                throw new System.ArgumentNullException(paramName);
            }
            // Trim makes a string of spaces fail here as well as "", unlike CheckPath, which lets
            // a path made only of spaces through.
            if ((value.Trim().Length == 0)) {
                throw new System.ArgumentException("The string cannot be empty or consist only of white space.", paramName);
            }
        }
        
        internal static void CheckPath(string path, string paramName) {
            if ((path == null)) {
                throw new System.ArgumentNullException(paramName);
            }
            if ((path.Length == 0)) {
                throw new System.ArgumentException("The path cannot be empty.", paramName);
            }
        }
        
        internal static void CheckExistingFileAction(ExistingFileAction existingFileAction, string paramName) {
            CheckEnum(typeof(ExistingFileAction), existingFileAction, paramName);
        }
        
        internal static void CheckObjectSpaceMode(ObjectSpaceOpenMode openMode, string paramName) {
            CheckEnum(typeof(ObjectSpaceOpenMode), openMode, paramName);
        }
        
        internal static void CheckRefreshMode(RefreshMode refreshMode, string paramName) {
            CheckEnum(typeof(RefreshMode), refreshMode, paramName);
        }
        
        /// <summary>
        /// Enum.IsDefined matches only named members, so an integer cast to the enum that no member
        /// has is rejected, with the offending value carried in the exception.
        /// </summary>
        private static void CheckEnum(Type enumType, object value, string paramName) {
            if ((Enum.IsDefined(enumType, value) == false)) {
                throw new System.ArgumentOutOfRangeException(paramName, value, "The value is not defined in " + enumType.Name + ".");
            }
        }
    }
}
