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
            string filePath = "0";

            if (null != args && args.Length > 0)
                filePath = args[0]; //代表真実路径

            String LocalPath = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
            if (!Directory.Exists(LocalPath))
            {
                return;
            }
            // Registration is skipped when the .pdf choice already names this app, so repeat runs
            // change nothing.
            if (filePath == "-SetDefaultProgram")//设为默认打开程序
            {
                if (!Win32Helper.IsDefaultApp1("PDFReaderProWin", "PDF Technologies, Inc.", "PDF Reader Pro"))
                {
                    //将本程序设置为默认打开程序
                    bool bol = Win32Helper.RegisterDefaultApp1(true, "PDFReaderProWin", @"C:\Program Files (x86)\PDF Technologies, Inc\PDF Reader Pro\PDFReaderProWin.exe", @"C:\Program Files (x86)\PDF Technologies, Inc\PDF Reader Pro");
                    return;
                }
            }
            else if (filePath == "-CancleDefaultProgram")//取消默认打开程序
            {
                // Removal only runs while this app is the current choice, so another program's
                // choice is left alone.
                if (Win32Helper.IsDefaultApp1("PDFReaderProWin", "PDF Technologies, Inc.", "PDF Reader Pro"))
                {
                    bool bol = Win32Helper.RegisterDefaultApp1(false, "PDFReaderProWin", @"C:\Program Files (x86)\PDF Technologies, Inc\PDF Reader Pro\PDFReaderProWin.exe", @"C:\Program Files (x86)\PDF Technologies, Inc\PDF Reader Pro");
                    if (bol)
                    {
                        bool isDefault = Win32Helper.IsDefaultApp1("PDFReaderProWin", "PDF Technologies, Inc.", "PDF Reader Pro");
                    }
                }

            }
        }
    }
}
