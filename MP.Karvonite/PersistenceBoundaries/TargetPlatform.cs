/*
 * Holds a fixed registry of target platforms, each with an id, a PlatformType and a display
 * description. The entries are created in the static constructor and looked up by id.
 */
namespace MP.Karvonite.PersistenceBoundaries {
    using System;
    using System.Collections.Generic;
    
    internal sealed class TargetPlatform {
        
        /// <summary>
        /// Filled once by the static constructor and not changed afterward, because the constructor
        /// is private and GetPlatforms returns a copy.
        /// </summary>
        private static readonly List<TargetPlatform> platforms = new List<TargetPlatform>();
        
        internal readonly string Description;
        
        internal readonly int PlatformId;
        
        internal readonly PlatformType PlatformType;
        
        internal static readonly int NETFramework40Id = 1001;
        
        internal static readonly int XNAFramework40WindowsId = 2010;
        
        internal static readonly int XNAFramework40Xbox360Id = 2011;
        
        internal static readonly int XNAFramework40WindowsPhoneId = 2012;
        
        /// <summary>
        /// Static field initializers run before this body, so the id fields are already set when
        /// the entries are built.
        /// </summary>
        static TargetPlatform() {
            platforms.Add(new TargetPlatform(NETFramework40Id, PersistenceBoundaries.PlatformType.Windows, ".NET Framework 4.0"));
            platforms.Add(new TargetPlatform(XNAFramework40WindowsId, PersistenceBoundaries.PlatformType.Windows, "XNA Framework 4.0 (Windows)"));
            platforms.Add(new TargetPlatform(XNAFramework40Xbox360Id, PersistenceBoundaries.PlatformType.Xbox360, "XNA Framework 4.0 (Xbox360)"));
            platforms.Add(new TargetPlatform(XNAFramework40WindowsPhoneId, PersistenceBoundaries.PlatformType.WindowsPhone7, "XNA Framework 4.0 (Windows Phone)"));
            // Sort alphabetically.
            platforms.Sort(delegate(TargetPlatform x, TargetPlatform y) {
                       // Ordinal ignore-case order puts ".NET Framework 4.0" first, then the
                       // Windows Phone, Windows and Xbox360 entries, because a space sorts before
                       // ")" and "W" sorts before "X".
                       return string.Compare(x.Description, y.Description, StringComparison.OrdinalIgnoreCase);
                   });
        }
        
        private TargetPlatform(int platformId, PlatformType platformType, string description) {
            if ((description == null))
            {
                throw new System.ArgumentNullException("description");
            }
            this.PlatformId = platformId;
            this.PlatformType = platformType;
            this.Description = description;
        }
        
        /// <summary>
        /// Searches the entries one by one; an unknown id returns null rather than throwing.
        /// </summary>
        internal static TargetPlatform GetPlatform(int platformId) {
            for (int i = 0; (i < platforms.Count); i++)
            {
                if ((platforms[i].PlatformId == platformId))
                {
                    return platforms[i];
                }
            }
            return null;
        }
        
        /// <summary>
        /// Returns a new array in description order, so callers cannot reorder the registry.
        /// </summary>
        internal static TargetPlatform[] GetPlatforms() {
            return platforms.ToArray();
        }
        
        public override string ToString() {
            return Description;
        }
    }
}
