/*
 * COM-creatable factory whose GetInstance hands back the shared CWebsiteLogOnModule instance as
 * IWebsiteLogOnModule2.
 */
using System;
using System.Runtime.InteropServices;

namespace TrueSuite.WLO
{
    [Guid("D3CBD2FA-6DE1-400e-A32C-BEA5A224F3A2")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class CWLOFactory : IWLOFactory
    {
        public IWebsiteLogOnModule2 GetInstance()
        {
            return CWebsiteLogOnModule.GetInstance();
        }
    }
}
