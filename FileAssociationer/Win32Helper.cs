using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using Microsoft.Win32;

namespace FileAssociationer
{
    /// <summary>
    /// Holds the Win32 calls and registry steps that register this app as a .pdf handler, read back
    /// the current choice and pass file paths between processes through the current user's
    /// registry.
    /// </summary>
    public class Win32Helper
    {
        #region  DllImport

        /// <summary>
        /// https://docs.microsoft.com/en-us/windows/desktop/api/shellapi/ns-shellapi-_shellexecuteinfoa
        /// </summary>
        public struct SHELLEXECUTEINFO
        {
            public int cbSize;
            public uint fMask;
            public IntPtr hwnd;
            /// <summary>
            /// ShellExecuteEx is declared with CharSet.Auto, so the Unicode entry point is bound on
            /// Windows. These strings are LPTStr to match it, so any file name survives.
            /// </summary>
            [MarshalAs(UnmanagedType.LPTStr)]
            public string lpVerb;
            [MarshalAs(UnmanagedType.LPTStr)]
            public string lpFile;
            [MarshalAs(UnmanagedType.LPTStr)]
            public string lpParameters;
            [MarshalAs(UnmanagedType.LPTStr)]
            public string lpDirectory;
            public int nShow;
            public IntPtr hInstApp;
            public IntPtr lpIDList;
            [MarshalAs(UnmanagedType.LPTStr)]
            public string lpClass;
            public IntPtr hkeyClass;
            public uint dwHotKey;
            public IntPtr hIcon;
            public IntPtr hProcess;
        }

        private const int SW_SHOW = 5;
        /// <summary>
        /// 12 is 0x0C, the invoke-ID-list mask. The "properties" verb is served through the item's
        /// shell menu rather than a registered command, and it needs this mask to be found.
        /// </summary>
        private const uint SEE_MASK_INVOKEIDLIST = 12;
        [DllImport("shell32.dll", CharSet = CharSet.Auto)]
        private static extern bool ShellExecuteEx(ref SHELLEXECUTEINFO lpExecInfo);

        [DllImport("User32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern uint RegisterWindowMessage(string lpString);

        [DllImport("User32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern int PostMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);
        /// <summary>
        /// 发送消息
        /// </summary>
        /// <param name="hWnd"></param>
        /// <param name="Msg"></param>
        /// <param name="wParam"></param>
        /// <param name="lParam"></param>
        /// <returns></returns>
        [DllImport("User32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

        [DllImport("Kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern int GetLastError();

        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern IntPtr CreateFileMapping(IntPtr hFile, IntPtr lpFileMappingAttributes, FileMapProtection flProtect, uint dwMaximumSizeHigh, uint dwMaximumSizeLow, [MarshalAs(UnmanagedType.LPStr)] string lpName);

        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern IntPtr MapViewOfFileEx(IntPtr hFileMappingObject, FileMapAccessType dwDesiredAccess, uint dwFileOffsetHigh, uint dwFileOffsetLow, UIntPtr dwNumberOfBytesToMap, IntPtr lpBaseAddress);


        [DllImport("Kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern int UnmapViewOfFile(IntPtr lpBaseAddress);

        [DllImport("Kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool CloseHandle(IntPtr hObject);
        [Flags]
        public enum FileMapProtection : uint
        {
            PageReadonly = 0x02,
            PageReadWrite = 0x04,
            PageWriteCopy = 0x08,
            PageExecuteRead = 0x20,
            PageExecuteReadWrite = 0x40,
            SectionCommit = 0x8000000,
            SectionImage = 0x1000000,
            SectionNoCache = 0x10000000,
            SectionReserve = 0x4000000,

        }

        /// <summary>
        /// 使用内存映射API。
        /// http://msdn.microsoft.com/en-us/library/aa366537.aspx
        /// </summary>
        [Flags]
        public enum FileMapAccessType : uint
        {
            Copy = 0x01,
            Write = 0x02,
            Read = 0x04,
            AllAccess = 0x08,
            Execute = 0x20
        }

        [DllImport("Kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern IntPtr OpenFileMapping(int dwDesiredAccess, int bInheritHandle, [MarshalAs(UnmanagedType.LPStr)] string lpName);

        [DllImport("Kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern IntPtr CreateEvent(IntPtr lpEventAttributes, bool bManualReset, bool bInitialState, string lpName);

        [DllImport("Kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern IntPtr OpenEvent(uint dwDesiredAccess, bool bInheritHandle, string lpName);

        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern IntPtr CreateMutex(IntPtr lpMutexAttributes, bool bInitialOwner, string lpName);


        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool ReleaseMutex(IntPtr hMutex);


        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern IntPtr OpenMutex(uint dwDesiredAccess, bool bInheritHandle, string lpName);

        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern uint WaitForSingleObject(IntPtr hHandle, uint dwMilliseconds);

        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool SetEvent(IntPtr hEvent);

        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern bool CreateProcess(string lpApplicationName, string lpCommandLine, ref SECURITY_ATTRIBUTES lpProcessAttributes, ref SECURITY_ATTRIBUTES lpThreadAttributes, bool bInheritHandles, uint dwCreationFlags, IntPtr lpEnvironment, string lpCurrentDirectory, [In] ref STARTUPINFO lpStartupInfo, out PROCESS_INFORMATION lpProcessInformation);

        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern UInt32 GetModuleFileName([In] IntPtr hModule, [Out] StringBuilder lpFilename, [In][MarshalAs(UnmanagedType.U4)] int nSize);

        [DllImport("kernel32.dll")]
        public static extern void ExitProcess(uint uExitCode);

        /// <summary>
        /// http://msdn.microsoft.com/en-us/library/bb762118.aspx#SHChangeNotify_HELPER_functions
        /// http://msdn.microsoft.com/en-us/library/windows/desktop/bb762118(v=vs.85).aspx
        /// </summary>
        /// <param name="wEventId"></param>
        /// <param name="uFlags"></param>
        /// <param name="dwItem1"></param>
        /// <param name="dwItem2"></param>
        [DllImport("shell32.dll")]
        public static extern void SHChangeNotify(HChangeNotifyEventID wEventId, HChangeNotifyFlags uFlags, IntPtr dwItem1, IntPtr dwItem2);

        [DllImport("User32.dll")]
        public static extern bool ChangeWindowMessageFilterEx(IntPtr hWnd, uint message, int action, IntPtr pChangeFilterStruct);


        /// <summary>
        ///http://msdn.microsoft.com/en-us/library/Bb762118.aspx
        /// </summary>
        [Flags]
        public enum HChangeNotifyEventID
        {
            SHCNE_ALLEVENTS = 0x7FFFFFFF,
            SHCNE_ASSOCCHANGED = 0x08000000,
            SHCNE_ATTRIBUTES = 0x00000800,
            SHCNE_CREATE = 0x00000002,
            SHCNE_DELETE = 0x00000004,
            SHCNE_DRIVEADD = 0x00000100,
            SHCNE_DRIVEADDGUI = 0x00010000,
            SHCNE_DRIVEREMOVED = 0x00000080,
            SHCNE_EXTENDED_EVENT = 0x04000000,
            SHCNE_FREESPACE = 0x00040000,
            SHCNE_MEDIAINSERTED = 0x00000020,
            SHCNE_MEDIAREMOVED = 0x00000040,
            SHCNE_MKDIR = 0x00000008,
            SHCNE_NETSHARE = 0x00000200,
            SHCNE_NETUNSHARE = 0x00000400,
            SHCNE_RENAMEFOLDER = 0x00020000,
            SHCNE_RENAMEITEM = 0x00000001,
            SHCNE_RMDIR = 0x00000010,
            SHCNE_SERVERDISCONNECT = 0x00004000,
            SHCNE_UPDATEDIR = 0x00001000,
            SHCNE_UPDATEIMAGE = 0x00008000,
        };

        /// <summary>
        ///** http://msdn.microsoft.com/en-us/library/bb762118.aspx#SHCNF_FLAGS
        /// </summary>
        [Flags]
        public enum HChangeNotifyFlags
        {
            SHCNF_DWORD = 0x0003,
            SHCNF_IDLIST = 0x0000,
            SHCNF_PATHA = 0x0001,
            SHCNF_PATHW = 0x0005,
            SHCNF_PRINTERA = 0x0002,
            SHCNF_PRINTERW = 0x0006,
            SHCNF_FLUSH = 0x1000,
            SHCNF_FLUSHNOWAIT = 0x2000
        };


        /// <summary>
        /// http://stackoverflow.com/questions/3646999/c-sharp-drag-and-drop-image-to-other-programs-in-full-drag-drop-visual-style?lq=1
        /// http://help.autodesk.com/view/OARX/2015/ENU/?guid=OARX-ManagedRefGuide-AutoCAD_Windows_IDragSourceHelper_InitializeFromBitmap
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct SHDRAGIMAGE
        {
            Size sizeDragImage;
            Point ptOffset;
            IntPtr hbmpDragImage;
            Int32 crColorKey;
        }

        [ComImportAttribute()]
        [GuidAttribute("DE5BF786-477A-11d2-839D-00C04FD918D0")] // Guid of the interface.
        [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
        public interface IDragSourceHelper
        {
            [PreserveSig()]
            int InitializeFromBitmap([In] SHDRAGIMAGE pshdi, [In] IDataObject pDataObject);

            [PreserveSig()]
            int InitializeFromWindow([In] IntPtr hwnd, [In()] ref Point ppt, [In] IDataObject pDataObject);
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct SECURITY_ATTRIBUTES
        {
            public int nLength;
            public IntPtr lpSecurityDescriptor;
            public int bInheritHandle;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct STARTUPINFO
        {
            public Int32 cb;
            public string lpReserved;
            public string lpDesktop;
            public string lpTitle;
            public Int32 dwX;
            public Int32 dwY;
            public Int32 dwXSize;
            public Int32 dwYSize;
            public Int32 dwXCountChars;
            public Int32 dwYCountChars;
            public Int32 dwFillAttribute;
            public Int32 dwFlags;
            public Int16 wShowWindow;
            public Int16 cbReserved2;
            public IntPtr lpReserved2;
            public IntPtr hStdInput;
            public IntPtr hStdOutput;
            public IntPtr hStdError;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct PROCESS_INFORMATION
        {
            public IntPtr hProcess;
            public IntPtr hThread;
            public int dwProcessId;
            public int dwThreadId;
        }
        #endregion

        #region 重启应用程序
        /// <summary>
        /// 重启
        /// </summary>
        public static void RestarProcess(Mutex mutexObj = null)
        {
            // The buffer holds 256 characters, so a longer executable path comes back truncated.
            StringBuilder sbAppPath = new StringBuilder(256);
            try
            {
                Win32Helper.GetModuleFileName(System.IntPtr.Zero, sbAppPath, sbAppPath.Capacity);
                PROCESS_INFORMATION pInfo = new PROCESS_INFORMATION();
                STARTUPINFO st = new STARTUPINFO();
                SECURITY_ATTRIBUTES pSec = new SECURITY_ATTRIBUTES();
                SECURITY_ATTRIBUTES tSec = new SECURITY_ATTRIBUTES();
                pSec.nLength = Marshal.SizeOf(pSec);
                tSec.nLength = Marshal.SizeOf(tSec);
                // Closing the mutex before the new process starts means this process no longer
                // holds a handle to it when the new instance looks for it.
                if (null != mutexObj)
                {
                    mutexObj.Close();
                    mutexObj.Dispose();
                }
                // The new instance is started without arguments.
                Win32Helper.CreateProcess(sbAppPath.ToString(), String.Empty,
                    ref pSec, ref tSec, false, 0, System.IntPtr.Zero, null, ref st, out pInfo);
            }
            catch (Exception)
            {

            }
            // This runs whether or not the new process started, and it ends this process at once
            // without returning to the caller.
            Win32Helper.ExitProcess(0);
        }
        #endregion

        #region 文件程序关联
        /// <summary>
        /// 设置文件是否默认打开程序
        /// </summary>
        /// <returns></returns>
        public static bool RegisterDefaultApp(bool isDefault)
        {
            bool isWindows8OrLater = false;
            // This is true from version 6.2 on (Windows 8 and later). Versions 6.1 and below take
            // the branch that writes UserChoice directly. Under .NET Framework without a manifest,
            // newer systems report 6.2, which also passes.
            if (Environment.OSVersion.Version.Major > 6 || (Environment.OSVersion.Version.Major == 6 && Environment.OSVersion.Version.Minor > 1))
            {
                isWindows8OrLater = true;
            }
            try
            {
                // Opening HKEY_LOCAL_MACHINE for writing needs elevation. Without it the call
                // throws, and the catch below returns false.
                AssemblyName assembly = Assembly.GetExecutingAssembly().GetName();
                //以管理员权限写HKEY_LOCAL_MACHINE/SOFTWARE/Microsoft/Windows/CurrentVersion/App Paths/assembly.Name.exe 里加入软件执行位置
                RegistryKey rk = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths", true);
                if (rk == null)
                {
                    return false;
                }
                // App Paths lets the shell find the program by its bare file name. The default
                // value is the full path, and "Path" is its folder.
                RegistryKey rkname = rk.CreateSubKey(assembly.Name + ".exe");
                if (rkname != null)
                {
                    rkname.SetValue("", Assembly.GetExecutingAssembly().Location);

                    rkname.SetValue("Path", Directory.GetParent(Assembly.GetExecutingAssembly().Location).FullName);
                    rkname.Close();
                }
                rk.Close();

                //写 HKEY_CLASSES_ROOT/Assembly.Name//创建HKEY_CLASSES_ROOT下AssemblyName.pdf.1
                RegistryKey progIdKey = Registry.ClassesRoot.CreateSubKey(assembly.Name + ".pdf.1");
                //创建AssemblyName下的 逆转  Shell/Open/Command  键
                if (progIdKey == null)
                    return false;
                // The ProgId key and its open command are written before any UserChoice or
                // FileAssociations entry names them.
                progIdKey.SetValue("", assembly.Name);
                RegistryKey commandKey = progIdKey.CreateSubKey(@"Shell\Open\Command");
                // The shell replaces %1 with the opened file's path. For example, an assembly at
                // C:\A\X.exe gives: C:\A\X.exe "%s"  "%1".
                commandKey.SetValue("", Assembly.GetExecutingAssembly().Location + " \"%s\"  \"%1\"");
                commandKey.Close();
                progIdKey.Close();

                // RegisteredApplications below points to Capabilities under this key, and its
                // FileAssociations maps .pdf to the ProgId.
                RegistryKey clientrk = Registry.LocalMachine.CreateSubKey(@"Software\" + assembly.Name);

                if (clientrk == null)
                {
                    return false;
                }
                RegistryKey fileAssociations = clientrk.CreateSubKey(@"Capabilities\FileAssociations");
                fileAssociations.SetValue(".pdf", assembly.Name + ".pdf.1");
                fileAssociations.Close();

                RegistryKey capabilities = clientrk.CreateSubKey(@"Capabilities", true);
                capabilities.SetValue("ApplicationDescription", assembly.Name);
                capabilities.Close();
                clientrk.Close();

                // Listing the Capabilities path here makes the app appear among the shell's
                // default-program choices. If this key is missing the method returns false, with
                // the earlier keys already written.
                RegistryKey rk1 = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\RegisteredApplications", true);
                if (rk1 == null)
                {
                    return false;
                }
                rk1.SetValue(assembly.Name, @"SOFTWARE\" + assembly.Name + @"\Capabilities");
                rk1.Close();

                Registry.SetValue(@"HKEY_CLASSES_ROOT\.pdf", "", assembly.Name + ".pdf.1");
                // When isDefault is true the per-user choice is set; when false it is only
                // removed. The machine-wide registration above is written in both cases.
                if (isDefault)
                {
                    if (isWindows8OrLater)
                    {
                        PROCESS_INFORMATION pi = new PROCESS_INFORMATION();
                        STARTUPINFO si = new STARTUPINFO();
                        SECURITY_ATTRIBUTES pSec = new SECURITY_ATTRIBUTES();
                        SECURITY_ATTRIBUTES tSec = new SECURITY_ATTRIBUTES();
                        pSec.nLength = Marshal.SizeOf(pSec);
                        tSec.nLength = Marshal.SizeOf(tSec);
                        // For an assembly named X the arguments are ".pdf" "X.pdf.1": the
                        // extension and the ProgId to select.
                        string para = " \".pdf\" \"" + assembly.Name + ".pdf.1\"";
                        // The helper is found in the executable's folder, and a failed start
                        // returns false before any wait.
                        if (!CreateProcess(Directory.GetParent(Assembly.GetExecutingAssembly().Location).FullName + @"\Resources\exe\SFTA.exe", para, ref pSec, ref tSec, false, 0, IntPtr.Zero, null, ref si, out pi))
                        {
                            return false;
                        }
                        // The wait lasts at most 3000 ms, and the method reports success whether
                        // or not the helper has finished.
                        WaitForSingleObject(pi.hProcess, 3000);
                        CloseHandle(pi.hProcess);
                        CloseHandle(pi.hThread);
                    }
                    else
                    {
                        // This direct write of the ProgId is used only before Windows 8.
                        RegistryKey rk2 = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\FileExts\.pdf\UserChoice", true);
                        rk2.SetValue("ProgId", assembly.Name + ".pdf.1");

                        rk2.Close();
                        // ASSOCCHANGED carries no items, hence the ID-list flag with two null
                        // pointers. It makes Explorer reload associations and icons without a
                        // restart.
                        SHChangeNotify(HChangeNotifyEventID.SHCNE_ASSOCCHANGED, HChangeNotifyFlags.SHCNF_IDLIST, IntPtr.Zero, IntPtr.Zero);
                    }
                }
                else//删除关联
                {
                    // A missing .pdf key, UserChoice key or ProgId value throws on the next lines,
                    // and the method then returns false through the catch.
                    RegistryKey rk2 = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\FileExts\.pdf", true);
                    RegistryKey choice = rk2.OpenSubKey("UserChoice");
                    string data = choice.GetValue("ProgId").ToString();
                    choice.Close();
                    // UserChoice is deleted only when it names this app, either by this ProgId or
                    // by the fixed company-and-product ProgId, so another program's choice
                    // survives.
                    if (data == assembly.Name + ".pdf.1" || data == "PDF Technologies, Inc..PDF Reader Pro")
                    {
                        rk2.DeleteSubKey("UserChoice");
                        SHChangeNotify(HChangeNotifyEventID.SHCNE_ASSOCCHANGED, HChangeNotifyFlags.SHCNF_IDLIST, IntPtr.Zero, IntPtr.Zero);
                    }
                    rk2.Close();
                }

                return true;
            }
            catch (Exception e)
            {
            }
            return false;
        }
        /// <summary>
        /// 写注册表传递main文件打开路径，等待main软件url写机制成熟后传递文件路径（main与cmd相互使用）
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static bool WriteOpenFilePathToReg(string filePath)
        {
            try
            {

                RegistryKey rk = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\PDF Technologies, Inc.\PDF Reader Pro\Openlist", true);
                if (rk == null)
                {
                    return false;
                }
                // Each path gets its own GUID value name, so writers never overwrite each other,
                // and the same path can be queued more than once.
                rk.SetValue(Guid.NewGuid().ToString(), filePath, RegistryValueKind.String);

                rk.Close();
                return true;

            }
            catch (Exception e)
            {
            }
            return false;
        }


        /// <summary>
        /// 写注册表传递main文件打开路径，等待main软件url写机制成熟后传递文件路径（main与cmd相互使用）
        /// </summary>
        public static void WriteExePathToReg()
        {
            try
            {

                RegistryKey rk = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\PDF Technologies, Inc.\PDF Reader Pro", true);
                if (rk == null)
                {
                    return;
                }
                // The value is overwritten on every call, so it holds the executable of whichever
                // process called last.
                string filePath = Process.GetCurrentProcess().MainModule.FileName;
                rk.SetValue("ExePath", filePath, RegistryValueKind.String);

                rk.Close();

            }
            catch (Exception e)
            {
            }
        }



        /// <summary>
        /// 读取main exe存入的pdf文件路径
        /// </summary>
        /// <returns></returns>
        public static List<string> GetOpenFilePathFromReg()
        {
            List<string> openFilePathList = new List<string>();
            try
            {
                // CreateSubKey creates the queue key if it is absent, so a first read yields an
                // empty list rather than null.
                RegistryKey rk = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\PDF Technologies, Inc.\PDF Reader Pro\Openlist", true);
                if (rk != null)
                {
                    // GetValueNames returns a snapshot array, so deleting values inside the loop
                    // does not disturb the iteration.
                    var pdfPathList = rk.GetValueNames();
                    foreach (var pdfPath in pdfPathList)
                    {
                        var val = rk.GetValue(pdfPath, RegistryValueKind.String);
                        var valuePath = val.ToString();
                        openFilePathList.Add(valuePath);
                        // Each path is removed as it is read, so a later call does not return it
                        // again. The GUID names give the list no meaningful order.
                        rk.DeleteValue(pdfPath, false);
                    }
                    return openFilePathList;
                }

            }
            catch (Exception e)
            {

            }
            return openFilePathList;
        }

        /// <summary>
        /// 获取是否使默认应用程序
        /// </summary>
        /// <returns></returns>
        public static bool IsDefaultApp()
        {
            try
            {
                AssemblyName assembly = Assembly.GetExecutingAssembly().GetName();
                //取注册UserChoice写道注册表HKEY_CURRENT_USER/SOFTWARE/Microsoft/Windows/CurrentVersion/Explorer/FileExts/.pdf/UserChoice 的值

                var curAssembly = Assembly.GetExecutingAssembly();
                RegistryKey data = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\FileExts\.pdf\UserChoice");
                // If the company or product attribute is missing these are null, and the
                // dereference below throws into the catch, giving false.
                var companyAssembly = (AssemblyCompanyAttribute)Attribute.GetCustomAttribute(curAssembly, typeof(AssemblyCompanyAttribute));
                var productAssembly = (AssemblyProductAttribute)Attribute.GetCustomAttribute(curAssembly, typeof(AssemblyProductAttribute));
                // The ProgId form is Company.Product, joined by one period.
                var AppName = string.Format("{0}.{1}", companyAssembly.Company, productAssembly.Product);
                if (data != null)
                {
                    //判断允许值是否为程序本身，如果是，则是默认程序，反之不是
                    string value = data.GetValue("ProgId").ToString();
                    data.Close();
                    // Three ProgIds count as this app: the fixed company-and-product string, the
                    // name built from the assembly attributes, and <assembly name>.pdf.1 as
                    // written by RegisterDefaultApp.
                    if (value == "PDF Technologies, Inc..PDF Reader Pro" || value == AppName)
                    {
                        return true;
                    }
                    if (value == assembly.Name + ".pdf.1")
                    {
                        return true;
                    }
                }
            }
            catch (Exception e)
            {

            }
            return false;
        }

        #region  文件属性窗口获取
        public static void ShowFileProperties(string Filename)
        {
            SHELLEXECUTEINFO info = new SHELLEXECUTEINFO();
            // cbSize tells the shell which struct layout it receives, so it must be set before the
            // call.
            info.cbSize = Marshal.SizeOf(info);
            info.lpVerb = "properties";
            info.lpFile = Filename;
            info.nShow = SW_SHOW;
            info.fMask = SEE_MASK_INVOKEIDLIST;
            ShellExecuteEx(ref info);
        }
        #endregion


        /// <summary>
        /// Returns true when the current user's .pdf choice names this app. A missing UserChoice
        /// key gives false, and a missing ProgId value throws into the catch, which also gives
        /// false.
        /// </summary>
        public static bool IsDefaultApp1(string AppName = "PDFReaderProWin", string Company = "PDF Technologies, Inc.", string Product = "PDF Reader Pro")
        {
            try
            {
                //取注册UserChoice写道注册表HKEY_CURRENT_USER/SOFTWARE/Microsoft/Windows/CurrentVersion/Explorer/FileExts/.pdf/UserChoice 的值
                RegistryKey data = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\FileExts\.pdf\UserChoice");
                // With the default arguments this equals the literal tested first. The company
                // name ends in a period and the format adds another, giving two periods in a row.
                var AppCompany = string.Format("{0}.{1}", Company, Product);
                if (data != null)
                {
                    //判断允许值是否为程序本身，如果是，则是默认程序，反之不是
                    string value = data.GetValue("ProgId").ToString();
                    data.Close();
                    if (value == "PDF Technologies, Inc..PDF Reader Pro" || value == AppCompany)
                    {
                        return true;
                    }
                    // This matches the ProgId that RegisterDefaultApp1 writes for the same
                    // AppName.
                    if (value == AppName + ".pdf.1")
                    {
                        return true;
                    }
                }
            }
            catch (Exception e)
            {

            }
            return false;
        }

        /// <summary>
        /// Only AppName takes effect, because both path arguments are replaced on the first line.
        /// Writing to HKEY_LOCAL_MACHINE needs elevation, and any exception is logged and gives
        /// false.
        /// </summary>
        public static bool RegisterDefaultApp1(bool isDefault, string AppName = "PDFReaderProWin", string AppLocation = @"C:\Program Files (x86)\PDF Technologies, Inc\PDF Reader Pro\PDFReaderProWin.exe", string AppFullName = @"C:\Program Files (x86)\PDF Technologies, Inc\PDF Reader Pro")
        {

            // The executable must sit next to the entry assembly under the fixed file name. For
            // example, an entry assembly in C:\Apps\R gives AppFullName C:\Apps\R and AppLocation
            // C:\Apps\R plus that file name.
            AppLocation = (AppFullName = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location)) + @"\PDFReaderProWin.exe";
            bool isWindows8OrLater = false;
            if (Environment.OSVersion.Version.Major > 6 || (Environment.OSVersion.Version.Major == 6 && Environment.OSVersion.Version.Minor > 1))
            {
                isWindows8OrLater = true;
            }
            try
            {
                //以Administrator权限写HKEY_LOCAL_MACHINE/SOFTWARE/Microsoft/Windows/CurrentVersion/App Paths/AppName.exe 里加入软件执行位置
                RegistryKey rk = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths", true);
                if (rk == null)
                {
                    return false;
                }
                RegistryKey rkname = rk.CreateSubKey(AppName + ".exe");
                if (rkname != null)
                {
                    rkname.SetValue("", AppLocation);

                    rkname.SetValue("Path", AppFullName);
                    rkname.Close();
                }
                rk.Close();

                //写 HKEY_CLASSES_ROOT/AppName.pdf.1//创建HKEY_CLASSES_ROOT下AppName.pdf.1
                RegistryKey progIdKey = Registry.ClassesRoot.CreateSubKey(AppName + ".pdf.1");
                //创建AppName.pdf.1下的 逆转  Shell/Open/Command  键
                if (progIdKey == null)
                    return false;
                progIdKey.SetValue("", AppName);
                RegistryKey commandKey = progIdKey.CreateSubKey(@"Shell\Open\Command");
                commandKey.SetValue("", AppLocation + " \"%s\"  \"%1\"");
                commandKey.Close();
                progIdKey.Close();

                RegistryKey clientrk = Registry.LocalMachine.CreateSubKey(@"Software\" + AppName);

                if (clientrk == null)
                {
                    return false;
                }
                RegistryKey fileAssociations = clientrk.CreateSubKey(@"Capabilities\FileAssociations");
                fileAssociations.SetValue(".pdf", AppName + ".pdf.1");
                fileAssociations.Close();

                RegistryKey capabilities = clientrk.CreateSubKey(@"Capabilities", true);
                capabilities.SetValue("ApplicationDescription", AppName);
                capabilities.Close();
                clientrk.Close();

                RegistryKey rk1 = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\RegisteredApplications", true);
                if (rk1 == null)
                {
                    return false;
                }
                rk1.SetValue(AppName, @"SOFTWARE\" + AppName + @"\Capabilities");
                rk1.Close();

                Registry.SetValue(@"HKEY_CLASSES_ROOT\.pdf", "", AppName + ".pdf.1");
                if (isDefault)
                {
                    if (isWindows8OrLater)
                    {
                        PROCESS_INFORMATION pi = new PROCESS_INFORMATION();
                        STARTUPINFO si = new STARTUPINFO();
                        SECURITY_ATTRIBUTES pSec = new SECURITY_ATTRIBUTES();
                        SECURITY_ATTRIBUTES tSec = new SECURITY_ATTRIBUTES();
                        pSec.nLength = Marshal.SizeOf(pSec);
                        tSec.nLength = Marshal.SizeOf(tSec);
                        string para = " \".pdf\" \"" + AppName + ".pdf.1\"";
                        // Here the helper path is absolute, built from the entry assembly's
                        // folder. A failed start returns false before any wait.
                        if (!CreateProcess(AppFullName + @"\Resources\exe\SFTA.exe", para, ref pSec, ref tSec, false, 0, IntPtr.Zero, null, ref si, out pi))
                        {
                            return false;
                        }
                        // The wait lasts at most 3000 ms, and true is returned whether or not the
                        // helper has finished by then.
                        WaitForSingleObject(pi.hProcess, 3000);
                        CloseHandle(pi.hProcess);
                        CloseHandle(pi.hThread);
                    }
                    else
                    {
                        RegistryKey rk2 = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\FileExts\.pdf\UserChoice", true);
                        rk2.SetValue("ProgId", AppName + ".pdf.1");

                        rk2.Close();
                        SHChangeNotify(HChangeNotifyEventID.SHCNE_ASSOCCHANGED, HChangeNotifyFlags.SHCNF_IDLIST, IntPtr.Zero, IntPtr.Zero);
                    }

                }
                else
                {
                    RegistryKey rk2 = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\FileExts\.pdf", true);
                    // A missing .pdf key, UserChoice key or ProgId value throws here and ends in
                    // the catch, which logs it and returns false.
                    RegistryKey choice = rk2.OpenSubKey("UserChoice");
                    string data = choice.GetValue("ProgId").ToString();
                    choice.Close();
                    if (data == AppName + ".pdf.1" || data == "PDF Technologies, Inc..PDF Reader Pro")
                    {

                        rk2.DeleteSubKey("UserChoice");
                        SHChangeNotify(HChangeNotifyEventID.SHCNE_ASSOCCHANGED, HChangeNotifyFlags.SHCNF_IDLIST, IntPtr.Zero, IntPtr.Zero);
                    }
                    rk2.Close();
                }

                return true;
            }
            catch (Exception e)
            {
                // The second value is major plus minor; for example, 10.0 logs "10" and 6.2 logs
                // "8".
                SaveActiveFaildLog(e.Message, (Environment.OSVersion.Version.Major + Environment.OSVersion.Version.Minor).ToString());
            }
            return false;
        }


        public static void SaveActiveFaildLog(string saveLog, string data = "")
        {
            try
            {
                AssemblyName assembly = Assembly.GetExecutingAssembly().GetName();
                // The relative name puts the log in the current working directory. OpenOrCreate
                // keeps earlier entries, and the seek below moves past them.
                using (FileStream fs = File.Open("defaultapp.log", FileMode.OpenOrCreate))
                {
                    var sw = new StreamWriter(fs);

                    // The seek must happen before anything is written. The writer has buffered
                    // nothing yet, so its output starts at the end, and the blank line separates
                    // entries.
                    if (fs.Length > 0)
                    {
                        fs.Seek(0, SeekOrigin.End);
                        sw.WriteLine();
                    }

                    StringBuilder builder = new StringBuilder();

                    builder.AppendLine("Name: " + assembly.Name);
                    builder.AppendLine("Culture: " + System.Globalization.CultureInfo.CurrentCulture.Name);
                    builder.AppendLine("Version: " + assembly.Version?.ToString());
                    builder.AppendLine("Date: " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));

                    builder.AppendLine(saveLog);

                    if (!String.IsNullOrEmpty(data))
                        builder.AppendLine("Response: " + data);

                    sw.Write(builder.ToString());

                    // Closing the writer flushes it and also closes fs. The using block then
                    // disposes an already closed stream, which is allowed.
                    sw.Close();


                }
            }
            catch (Exception e)
            {

            }
        }
        #endregion

    }

}
