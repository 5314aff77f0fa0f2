// Example host of part 004, doing what the browser add-on does: it gets the module through
// CWLOFactory, prints each FillProfile the module raises, and calls the module's methods named on
// the command line, each followed by its arguments (ref and out parameters take none and are
// printed after the call). "Wait <seconds>" runs the thread's message loop meanwhile, as the
// browser does, so that a fill started by StartFilling can report. For example:
//   WLOHost.exe SetWebLogOnStatus 1 GetLogInPolicyForSites RemoveWebsite www.example.com/login
using System;
using System.Collections;
using System.Reflection;
using System.Threading;
using System.Windows.Threading;
using TrueSuite.WLO;

namespace WLOHost
{
    internal static class Program
    {
        [STAThread]
        private static int Main(string[] args)
        {
            IWebsiteLogOnModule2 objModule = new CWLOFactory().GetInstance();
            ((CWebsiteLogOnModule)objModule).FillProfile += (strSite, strProfile, strForm, strUser, strPassword, nAutoSubmit, nOwner, strCustom) =>
                Console.WriteLine("FillProfile: site={0} profile={1} form={2} user={3} password={4} autosubmit={5} owner={6} {7}",
                    strSite, strProfile, strForm, strUser, strPassword, nAutoSubmit, nOwner, strCustom);

            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "Wait")
                {
                    DispatcherFrame objFrame = new DispatcherFrame();
                    int nSeconds = int.Parse(args[++i]);
                    new Thread(() =>
                    {
                        Thread.Sleep(nSeconds * 1000);
                        objFrame.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => objFrame.Continue = false));
                    }) { IsBackground = true }.Start();
                    Dispatcher.PushFrame(objFrame);
                    continue;
                }
                MethodInfo objMethod = typeof(IWebsiteLogOnModule2).GetMethod(args[i]);
                if (objMethod == null)
                {
                    Console.Error.WriteLine("No such method: " + args[i]);
                    return 1;
                }
                ParameterInfo[] arrParams = objMethod.GetParameters();
                object[] arrValues = new object[arrParams.Length];
                for (int j = 0; j < arrParams.Length; j++)
                {
                    Type objType = arrParams[j].ParameterType;
                    arrValues[j] = !objType.IsByRef ? Convert.ChangeType(args[++i], objType)
                        : objType.GetElementType() == typeof(string) ? "" : null;
                }
                object objResult = objMethod.Invoke(objModule, arrValues);
                Console.WriteLine(objMethod.Name + (objMethod.ReturnType == typeof(void) ? "" : " returned " + objResult));
                for (int j = 0; j < arrParams.Length; j++)
                {
                    if (arrParams[j].ParameterType.IsByRef)
                    {
                        Print(arrParams[j].Name, arrValues[j]);
                    }
                }
            }
            return 0;
        }

        private static void Print(string strName, object objValue)
        {
            Hashtable htSites = objValue as Hashtable;
            if (htSites == null)
            {
                Console.WriteLine("  {0} = {1}", strName, objValue);
                return;
            }
            foreach (DictionaryEntry objSite in htSites)
            {
                Console.WriteLine("  site {0}", objSite.Key);
                foreach (WebNamesAndStatus objProfile in (ArrayList)objSite.Value)
                {
                    Console.WriteLine("    profile {0} ({1}): user {2}", objProfile.m_strUserName, objProfile.m_strCommonName, objProfile.m_strUserID);
                }
            }
        }
    }
}
