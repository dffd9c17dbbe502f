using System;
using System.Reflection;
using System.IO;

namespace FileAssociationer
{
    public static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // Without arguments this stays "0", as does any argument other than the two switches
            // below; either way the program exits without touching the registry.
            string argument = "0";

            if (null != args && args.Length > 0)
                argument = args[0];

            String LocalPath = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
            if (!Directory.Exists(LocalPath))
            {
                return;
            }
            // Registration is skipped when the .pdf choice already names this app, so repeat runs
            // change nothing.
            if (argument == "-SetDefaultProgram")//设为默认打开程序
            {
                if (!Win32Helper.IsDefaultApp1("PDFReaderProWin", "PDF Technologies, Inc.", "PDF Reader Pro"))
                {
                    //将本程序设置为默认打开程序
                    Win32Helper.RegisterDefaultApp1(true, "PDFReaderProWin", @"C:\Program Files (x86)\PDF Technologies, Inc\PDF Reader Pro\PDFReaderProWin.exe", @"C:\Program Files (x86)\PDF Technologies, Inc\PDF Reader Pro");
                    return;
                }
            }
            else if (argument == "-CancleDefaultProgram")//取消默认打开程序
            {
                // Removal only runs while this app is the current choice, so another program's
                // choice is left alone.
                if (Win32Helper.IsDefaultApp1("PDFReaderProWin", "PDF Technologies, Inc.", "PDF Reader Pro"))
                {
                    bool cancelled = Win32Helper.RegisterDefaultApp1(false, "PDFReaderProWin", @"C:\Program Files (x86)\PDF Technologies, Inc\PDF Reader Pro\PDFReaderProWin.exe", @"C:\Program Files (x86)\PDF Technologies, Inc\PDF Reader Pro");
                    if (cancelled)
                    {
                        Win32Helper.IsDefaultApp1("PDFReaderProWin", "PDF Technologies, Inc.", "PDF Reader Pro");
                    }
                }

            }
        }
    }
}
