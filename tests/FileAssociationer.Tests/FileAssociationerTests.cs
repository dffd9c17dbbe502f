/*
 * Tests run the FileAssociationer program and a library caller as separate processes, each against
 * its own empty home folder, then check the registry files and log that appear there. Run starts a
 * process through stubs/run.sh and returns its printed lines. Values reads one key's values.xml
 * back. Main is the caller side: when this test exe is started by Run, it turns each argument into
 * one library call and prints the result, so a test can compare the output lines in order.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using FileAssociationer;
using Xunit;

namespace FileAssociationer.Tests
{
    /// <summary>
    /// Each test starts its programs through stubs/run.sh, as a user does, with HOME and
    /// MONO_REGISTRY_PATH at a fresh folder, and reads the registry that Mono keeps there as files.
    /// </summary>
    public class FileAssociationerTests
    {
        /// <summary>
        /// Relative to a test's home folder; Values turns the backslashes into slashes to find the
        /// folder that holds values.xml.
        /// </summary>
        const string UserChoice = @".mono\registry\CurrentUser\software\microsoft\windows\currentversion\explorer\fileexts\.pdf\userchoice";
        static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;
        static readonly string Program = Path.Combine(Bin, "FileAssociationer.exe");
        static readonly string Caller = Path.Combine(Bin, "FileAssociationer.Tests.exe");

        /// <summary>The calls that a caller of the library makes, run in this exe's own process.</summary>
        static void Main(string[] args)
        {
            foreach (string call in args)
            {
                // "log:first:one" splits into three parts, so part[1] is "first" and part[2] is
                // "one"; a value holding ':' would be cut there.
                string[] part = call.Split(':');
                if (part[0] == "register") Console.WriteLine(Win32Helper.RegisterDefaultApp(part[1] == "true"));
                if (part[0] == "isdefault") Console.WriteLine(Win32Helper.IsDefaultApp());
                if (part[0] == "write") Console.WriteLine(Win32Helper.WriteOpenFilePathToReg(part[1]));
                // Sorting makes the printed line independent of the order the paths come back in.
                if (part[0] == "read") Console.WriteLine(string.Join(";", Win32Helper.GetOpenFilePathFromReg().OrderBy(p => p)));
                if (part[0] == "log") Win32Helper.SaveActiveFaildLog(part[1], part[2]);
            }
        }

        static string NewHome()
        {
            // A new Guid folder per home keeps each run's registry and log apart from every other
            // test.
            string home = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(home);
            return home;
        }

        static string[] Run(string home, string workDir, string exe, params string[] args)
        {
            // Climbs from the bin folder until one of its ancestors holds stubs/run.sh.
            string stubs = Bin;
            while (!File.Exists(Path.Combine(stubs, "stubs", "run.sh")))
                stubs = Path.GetDirectoryName(stubs);
            // Only the exe path is quoted; the other arguments are joined with spaces, so each
            // must be free of spaces.
            var start = new ProcessStartInfo(Path.Combine(stubs, "stubs", "run.sh"), "\"" + exe + "\" " + string.Join(" ", args))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                WorkingDirectory = workDir,
            };
            start.EnvironmentVariables["HOME"] = home;
            start.EnvironmentVariables["MONO_REGISTRY_PATH"] = Path.Combine(home, "reg");
            using (Process process = Process.Start(start))
            {
                // Reading all output before WaitForExit keeps the child from blocking on a full
                // output pipe.
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                Assert.Equal(0, process.ExitCode);
                // RemoveEmptyEntries drops the empty piece after the last newline, and also any
                // blank line the caller printed.
                return output.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            }
        }

        static Dictionary<string, string> Values(string home, string key)
        {
            // Returns null when the key has no values.xml, which tests use to show that a key or
            // its values are gone.
            string file = Path.Combine(home, key.Replace('\\', '/'), "values.xml");
            if (!File.Exists(file))
                return null;
            // Maps each value's name attribute to its text; the key's default value has the name
            // "".
            return XDocument.Load(file).Root.Elements("value").ToDictionary(v => (string)v.Attribute("name"), v => v.Value);
        }

        [Fact]
        public void NoSwitchOrAnUnknownOne_ExitsAndWritesNothing()
        {
            foreach (string args in new[] { "", "-Unknown" })
            {
                string home = NewHome();
                Run(home, home, Program, args);
                // Nothing at all under home means no registry folder and no log were made.
                Assert.Empty(Directory.GetFiles(home, "*", SearchOption.AllDirectories));
            }
        }

        [Fact]
        public void SetDefaultProgram_SetsTheChoiceOnce()
        {
            string home = NewHome();
            Run(home, home, Program, "-SetDefaultProgram");

            // Single also requires exactly one registered application.
            string appName = Values(home, @"reg\LocalMachine\software\registeredapplications").Keys.Single();
            string choice = Values(home, UserChoice)["ProgId"];
            // For an application named "X", the expected choice is "X.pdf.1".
            Assert.Equal(appName + ".pdf.1", choice);
            Assert.StartsWith(Bin.TrimEnd('/') + @"\", Values(home, @"reg\ClassesRoot\" + choice.ToLower() + @"\shell\open\command")[""]);
            Assert.False(File.Exists(Path.Combine(home, "defaultapp.log")));

            // Once the choice names the app, a second run registers nothing.
            Directory.Delete(Path.Combine(home, "reg", "ClassesRoot"), true);
            Run(home, home, Program, "-SetDefaultProgram");
            // ClassesRoot staying absent shows the second run did not register again.
            Assert.False(Directory.Exists(Path.Combine(home, "reg", "ClassesRoot")));
        }

        [Fact]
        public void CancleDefaultProgram_RemovesOnlyTheAppsChoice()
        {
            string home = NewHome();
            Run(home, home, Program, "-SetDefaultProgram");
            Run(home, home, Program, "-CancleDefaultProgram");
            Assert.Null(Values(home, UserChoice));

            string other = NewHome();
            // Seeds another application's choice by writing the values.xml file directly.
            Directory.CreateDirectory(Path.Combine(other, UserChoice.Replace('\\', '/')));
            new XElement("values", new XElement("value", new XAttribute("name", "ProgId"), new XAttribute("type", "string"), "Other.pdf.1"))
                .Save(Path.Combine(other, UserChoice.Replace('\\', '/'), "values.xml"));
            Run(other, other, Program, "-CancleDefaultProgram");
            Assert.Equal("Other.pdf.1", Values(other, UserChoice)["ProgId"]);
        }

        [Fact]
        public void RegisterDefaultApp_IsAnsweredByIsDefaultApp()
        {
            string home = NewHome();
            string[] output = Run(home, Bin, Caller, "register:true", "isdefault", "register:false", "isdefault");
            // Each register call prints True, and isdefault then prints True after register:true
            // and False after register:false.
            Assert.Equal(new[] { "True", "True", "True", "False" }, output);

            // The helper is found beside the program, whatever the working directory.
            string elsewhere = NewHome();
            // Runs with a working directory that is neither Bin nor the first home.
            Assert.Equal(new[] { "True", "True" }, Run(elsewhere, elsewhere, Caller, "register:true", "isdefault"));
        }

        [Fact]
        public void OpenFilePaths_AreReadBackOnceEach()
        {
            string home = NewHome();
            Assert.Equal(new[] { "True", "True" }, Run(home, home, Caller, "write:/b.pdf", "write:/a.pdf"));
            // Two reads in one process give one line: the second read prints an empty line, which
            // Run drops.
            Assert.Equal(new[] { "/a.pdf;/b.pdf" }, Run(home, home, Caller, "read", "read"));
        }

        [Fact]
        public void SaveActiveFaildLog_AppendsEntriesWithABlankLineBetween()
        {
            string home = NewHome();
            Run(home, home, Caller, "log:first:one", "log:second:two");

            string[] lines = File.ReadAllLines(Path.Combine(home, "defaultapp.log"));
            Assert.Equal(13, lines.Length);
            Assert.StartsWith("Name: FileAssociationer", lines[0]);
            Assert.Equal(new[] { "first", "Response: one", "" }, lines.Skip(4).Take(3));
            Assert.Equal(new[] { "second", "Response: two" }, lines.Skip(11));
        }
    }
}
