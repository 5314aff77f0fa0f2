/*
 * Enumerates client security modes; zero means no mode is set yet.
 */
namespace RenviNia.DotNetClientLib
{
    public enum SecurityMode
    {
        SecurityMode_Uninitialized = 0,

        SecurityMode_Standard = 1,
        
        SecurityMode_Enhanced = 2,
    }
}
