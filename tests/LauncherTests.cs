/*
 * Runs the launcher end to end: each test makes empty files in a temporary folder, invokes the
 * launcher assembly's entry point with the console redirected, and checks the captured text. That
 * text holds both the launcher's own messages and the lines the analyzer reports. Dispose deletes
 * the folder after each test, and xUnit builds a new instance for every test, so no test sees
 * another's files.
 */
using System;
using System.IO;
using System.Reflection;
using Xunit;

namespace RoslynLauncher.Tests
{
    /// <summary>
    /// Runs the launcher through its own entry point, as a user does, and reads what it prints.
    /// The tests share the console, so they stay in one class and run one after another.
    /// </summary>
    public class LauncherTests : IDisposable
    {
        /// <summary>
        /// Each test gets a fresh, empty folder, and the tests expect the project path the launcher
        /// reports for loose sources to be this folder.
        /// </summary>
        private readonly String dir = Directory.CreateTempSubdirectory("launcher").FullName;

        public void Dispose()
        {
            // The delete is recursive because the tests leave their files inside the folder.
            Directory.Delete(dir, true);
        }

        private String MakeFile(String name)
        {
            String path = Path.Combine(dir, name);
            // Only the file's name and existence matter to these tests, so it is left empty.
            File.WriteAllText(path, String.Empty);
            return path;
        }

        private static String Run(params String[] args)
        {
            // Saved so the finally block can restore the real console even if the entry point
            // throws; otherwise later output would keep going into a writer no one reads.
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                // The args array is wrapped in an object array so it reaches the entry point's
                // single parameter as one string array, rather than being spread into separate
                // arguments.
                Assembly.Load("RoslynLauncher").EntryPoint.Invoke(null, new object[] { args });
            }
            finally
            {
                Console.SetOut(console);
            }
            return output.ToString();
        }

        [Fact]
        public void NoArgumentsPrintsUsage()
        {
            String output = Run();
            Assert.Contains("RoslynLauncher <options> <files to analyze>", output);
            // The usage must be printed without any exception text alongside it.
            Assert.DoesNotContain("exception", output);
        }

        [Fact]
        public void OptionErrorsStopBeforeLaunch()
        {
            String file = MakeFile("a.cs");
            // Exact equality shows that each error prints one line and nothing from the analyzer:
            // an unknown option, -lisa with no value after it, and an option placed after a file.
            Assert.Equal("Unknown option -x" + Environment.NewLine, Run("-castil", "-x", file));
            Assert.Equal("Missing argument" + Environment.NewLine, Run("-castil", "-lisa"));
            Assert.Equal("Unexpected argument" + Environment.NewLine, Run(file, "-castil"));
        }

        [Fact]
        public void CSharpSourcesMakeOneConsoleProject()
        {
            String a = MakeFile("a.cs");
            String b = MakeFile("b.cs");
            String output = Run("-castil", a, b);
            Assert.Contains("CASTIL files only: True", output);
            Assert.Contains("Project: " + dir + " (CSharp, Console)", output);
            Assert.Contains("  Source: " + a + " (Compile)", output);
            Assert.Contains("  Source: " + b + " (Compile)", output);
            // Loose sources are expected to reference the assembly that holds String.
            Assert.Contains("  Reference: " + typeof(String).Assembly.Location, output);

            // An upper-case extension must still be taken as C#.
            String upper = MakeFile("c.CS");
            Assert.Contains("Project: " + dir + " (CSharp, Console)", Run("-castil", upper));
        }

        [Fact]
        public void VBSourcesMakeOneVBProject()
        {
            String a = MakeFile("a.vb");
            String b = MakeFile("b.vb");
            String output = Run("-castil", a, b);
            Assert.Contains("Project: " + dir + " (VBNET, Console)", output);
            Assert.Contains("  Source: " + a + " (Compile)", output);
            Assert.Contains("  Source: " + b + " (Compile)", output);
        }

        [Fact]
        public void ProjectFilesMakeOneProjectEach()
        {
            String cs = MakeFile("x.csproj");
            String vb = MakeFile("y.vbproj");
            String source = MakeFile("a.cs");
            // Each project file is reported on its own, and the loose source still forms a
            // separate console project.
            String output = Run("-castil", cs, vb, source);
            Assert.Contains("Project file: " + cs, output);
            Assert.Contains("Project file: " + vb, output);
            Assert.Contains("Project: " + dir + " (CSharp, Console)", output);
        }

        [Fact]
        public void LisaFolderReachesAnalyzer()
        {
            String file = MakeFile("a.cs");
            // The trailing NewLine checks that the folder is printed exactly, with nothing added
            // after it.
            Assert.Contains("LISA: " + dir + Environment.NewLine, Run("-castil", "-lisa", dir, file));
            Assert.Contains("LISA: " + Path.Combine(Path.GetTempPath(), "LISA"), Run("-castil", file));
        }

        [Fact]
        public void RefusalsStopTheLaunch()
        {
            String cs = MakeFile("a.cs");
            String vb = MakeFile("b.vb");
            // Without -castil the launcher refuses; the missing "LISA:" line, the analyzer's first
            // output, shows that it never launched.
            String output = Run(cs);
            Assert.Contains("This tool support only CASTIL generation only", output);
            Assert.DoesNotContain("LISA:", output);

            output = Run("-castil", cs, vb);
            Assert.Contains("Cannot mix C# and VB sources.", output);
            Assert.DoesNotContain("LISA:", output);

            // This file is never created, so it has to be reported as not found.
            String missing = Path.Combine(dir, "missing.vbproj");
            output = Run("-castil", cs, missing);
            Assert.Contains("File not found: " + missing, output);
            Assert.DoesNotContain("LISA:", output);
        }
    }
}
