// The COM interface of CWLOFactory, through which the browser add-on gets the module.
using System.Runtime.InteropServices;

namespace TrueSuite.WLO
{
    /// <summary>
    /// Hands out the module's single instance to COM callers.
    /// </summary>
    [ComVisible(true)]
    [Guid("6F1C2B4E-8A3D-4E7F-9B21-5D0C7A8E3F64")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IWLOFactory
    {
        IWebsiteLogOnModule2 GetInstance();
    }
}
