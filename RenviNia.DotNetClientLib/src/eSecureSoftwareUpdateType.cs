/*
 * Lists secure update targets; with no explicit values, PBA is zero and BackUpNVRAM is three.
 */
namespace RenviNia.DotNetClientLib
{
    public enum eSecureSoftwareUpdateType
    {
        SecureSoftwareUpdateType_PBA,

        SecureSoftwareUpdateType_FDE,

        SecureSoftwareUpdateType_Driver,

        SecureSoftwareUpdateType_BackUpNVRAM,
    }
}
