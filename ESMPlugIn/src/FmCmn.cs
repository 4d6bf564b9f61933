/*
 * Loads a native licensing library at run time and forwards calls to its "gfikey_process2" export.
 * The constructor loads the library and looks up the export. It reports success through a ref flag
 * rather than by throwing. keyprocess passes every argument, together with the stored function
 * address, to InvokeFunc in invoke.dll, which makes the call. The finalizer frees the library
 * handle when the object is collected.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace ESMPlugIn
{
    public class FmCmn
    {
        /// <summary>
        /// Module handle and function address are stored as int, matching the int signatures
        /// declared for LoadLibrary and GetProcAddress.
        /// </summary>
        private int m_hModule;
        private int m_hFuncAddr;
        private string m_sModuleName;

        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        public static extern int LoadLibrary(string lpFileName);

        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        public static extern bool FreeLibrary(int hLibModule);


        [DllImport("kernel32.dll", CharSet = CharSet.Ansi)]
        public static extern int GetProcAddress(int hModule, string lpProcName);

        /// <summary>
        /// Receives the raw function address as its first argument and forwards the remaining
        /// arguments to that function.
        /// </summary>
        [DllImport("invoke.dll", CharSet = CharSet.Ansi)]
        public static extern int InvokeFunc(int funcptr,
        string p_strkey,
        int iproductid,
        int ifunction,
        int iparam1,
        int iparam2,
        string p_strparam,
        System.Text.StringBuilder lpreturnedstring,
        int ireturnedstringsize);

        /// <summary>
        /// Each failure path logs and sets bReturn to false, leaving the object in place with a
        /// zero handle or a zero function address. Callers must check bReturn before calling
        /// keyprocess.
        /// </summary>
        public FmCmn(string sDllPath, string sModuleName, ref bool bReturn)
        {
            try
            {
                m_sModuleName = sModuleName;
                m_hModule = LoadLibrary(sDllPath);
                if (m_hModule == 0)
                {
                    LandetroLogging.LANDETROLog.LogEntry(LandetroLogging.LANDETROLogType.Error, "Unable to load licensing module from {0}.", m_sModuleName);
                    bReturn = false;
                }
                else
                {
                    // The export is looked up by its exact ANSI name; a zero result means the
                    // loaded library does not export it.
                    m_hFuncAddr = GetProcAddress(m_hModule, "gfikey_process2");

                    if (m_hFuncAddr == 0)
                    {
                        LandetroLogging.LANDETROLog.LogEntry(LandetroLogging.LANDETROLogType.Error, "Unable to load licensing function from {0}.", m_sModuleName);
                        bReturn = false;
                    }
                    else
                    {
                        LandetroLogging.LANDETROLog.LogEntry(LandetroLogging.LANDETROLogType.Informational, "Licensing file loaded successfully from {0}.", m_sModuleName);
                        bReturn = true;
                    }
                }
            }
            catch (Exception ex)
            {
                LandetroLogging.LANDETROLog.LogEntry(LandetroLogging.LANDETROLogType.Error, "{0} licensing module exception:{1}", m_sModuleName, ex.Message);
                bReturn = false;
            }
        }

        /// <summary>
        /// Any managed exception from the call is logged and turned into 0. Callers cannot tell
        /// this apart from a genuine 0 result.
        /// </summary>
        public int keyprocess(string p_strkey, int iproductid, 
        int ifunction, int iparam1, int iparam2,
        string p_strparam,
        System.Text.StringBuilder lpreturnedstring,
        int ireturnedstringsize)
        {
            try
            {
                return InvokeFunc(m_hFuncAddr, p_strkey, iproductid, ifunction, iparam1, iparam2, p_strparam, lpreturnedstring,
        ireturnedstringsize);
            }
            catch (Exception ex)
            {
                LandetroLogging.LANDETROLog.LogEntry(LandetroLogging.LANDETROLogType.Error, "{0} licensing module exception:{1}", m_sModuleName, ex.Message);
                return 0;
            }
        }

        /// <summary>
        /// Runs on the garbage collector's finalizer thread. Exceptions are swallowed so that a
        /// failure during cleanup cannot escape.
        /// </summary>
        ~FmCmn()
        {
            try
            {
                bool bRetVal = FreeLibrary(m_hModule);
                if (bRetVal)
                {
                    LandetroLogging.LANDETROLog.LogEntry(LandetroLogging.LANDETROLogType.Informational, "{0} licensing module released.", m_sModuleName);
                }
            }
            catch
            {
            }
        }
    }
}
