/*
 * Target platforms; Windows, the first member, is the enum's default value.
 */
namespace MP.Karvonite.PersistenceBoundaries {
    
    internal enum PlatformType {
        
        Windows,
        
        Xbox360,
        
        WindowsPhone7,
    }
}
