// Stand-in for SFTA.exe, the outside helper that the installer puts at Resources\exe beside the
// program. Called as: SFTA.exe ".pdf" "<ProgId>"; it sets that ProgId as the current user's
// choice for the extension.
using Microsoft.Win32;

namespace SFTA
{
    public static class Program
    {
        static int Main(string[] args)
        {
            RegistryKey choice = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\FileExts\" + args[0] + @"\UserChoice");
            choice.SetValue("ProgId", args[1]);
            choice.Close();
            return 0;
        }
    }
}
