/*
 * Turns the command line into an option set and a list of files, groups the files into projects,
 * and hands the resulting launch information to the Roslyn analyzer. All options must come before
 * the first file; any bad option or missing value prints a message and returns without analyzing.
 * The builder methods report their own errors on the console and then throw a bare Exception,
 * which Main catches. So a failure prints two lines: the specific reason, then "Unexpected
 * exception:" with the default exception text.
 */
using DotNetInterfaces;
using Roslyn.DotNet;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace RoslynLauncher
{
    class Program
    {
        static void Main(string[] args)
        {
            String Usage = @"Usage:
RoslynLauncher <options> <files to analyze>
Options are:
    -castil : generate only castil files
    -lisa <path> : LISA path to be used

<files to analyze> : may be sources (C# or VB), or project files (csproj or vbproj)
";

            // With no arguments at all, only the usage text is shown.
            if (args.Length == 0)
            {
                Console.WriteLine(Usage);
                return;
            }

            bool castil_only = false;
            bool has_seen_file = false;
            String LISA = String.Empty;

            List<String> files = new List<string>();

            IEnumerator enumerator = args.GetEnumerator();
            while (enumerator.MoveNext())
            {
                String arg = (String)enumerator.Current;

                // Once a file has been seen, any later dash argument aborts, so "a.cs -castil"
                // prints "Unexpected argument".
                if (arg.StartsWith("-"))
                {
                    if (has_seen_file)
                    {
                        Console.WriteLine("Unexpected argument");
                        return;
                    }

                    switch(arg)
                    {
                        case "-castil":
                            castil_only = true;
                            break;

                        case "-lisa":
                            // The value is taken from the next argument whatever it looks like, so
                            // "-lisa -castil" uses "-castil" as the path.
                            if (!enumerator.MoveNext())
                            {
                                Console.WriteLine("Missing argument");
                                return;
                            }
                            LISA = (String)enumerator.Current;
                            break;

                        default:
                            Console.WriteLine("Unknown option {0}", arg);
                            return;
                    }
                }
                else
                {
                    has_seen_file = true;
                    files.Add(arg);
                }
            }

            try
            {
                LaunchInformation info = BuildLaunchInformation(files, castil_only, LISA);
                Roslyn.DotNet.Analyzer.Launch(info);
            }
            catch(Exception ex)
            {
                Console.WriteLine("Unexpected exception: " + ex.Message);
            }
        }

        /// <summary>
        /// Builds a single project from loose source files of one language, without reading any
        /// project file.
        /// </summary>
        private static DotNetProject BuildDotNetProject(List<String> files)
        {
            DotNetProject project = new DotNetProject();
            String path = String.Empty;

            foreach(String file in files)
            {
                FileInfo info = new FileInfo(file);

                if (!info.Exists)
                {
                    Console.WriteLine("File not found: {0}", file);
                    throw new Exception();
                }

                project.Language = file.EndsWith(".cs", StringComparison.OrdinalIgnoreCase) ? Languages.CSharp : Languages.VBNET;
                SourceFile entry = new SourceFile();
                entry.AbsolutePath = info.FullName;
                entry.BuildAction = "Compile";
                project.SourceFiles.Add(entry);
                // Overwritten on each pass, so the project path ends up as the directory of the
                // last file.
                path = info.DirectoryName;
            }

            project.ShouldReadProjectFile = false;
            project.Path = path;
            project.ToBeAnalyzed = true;
            project.Type = DotNetProject.ProjectType.Console;
            project.FrameworkVersion = NetFrameworkVersion.Net_4_7;

            // The assembly that defines String is located this way and becomes the only assembly
            // reference.
            Assembly asm = String.Empty.GetType().Assembly;

            project.AssemblyRefs = new List<LinkReference>();
            LinkReference assembly_ref = new LinkReference();
            assembly_ref.AbsolutePath = asm.Location;
            project.AssemblyRefs.Add(assembly_ref);

            return project;
        }

        /// <summary>
        /// A project file becomes its own project, with the full file path as Path and the type
        /// left Unknown for the analyzer to work out.
        /// </summary>
        private static DotNetProject BuildDotNetProject(String file)
        {
            FileInfo info = new FileInfo(file);

            if (!info.Exists)
            {
                Console.WriteLine("File not found: {0}", file);
                throw new Exception();
            }

            DotNetProject project = new DotNetProject();
            project.ToBeAnalyzed = true;
            project.Path = info.FullName;
            project.Type = DotNetProject.ProjectType.Unknown;

            return project;
        }

        private static LaunchInformation BuildLaunchInformation(List<String> files, bool castil_only, String LISA)
        {
            // Without -castil this always throws, so the option choice further down always takes
            // the CastIL branch.
            if (!castil_only)
            {
                Console.WriteLine("This tool support only CASTIL generation only. Please use option -castil");
                throw new Exception();
            }

            List<String> CSFiles = new List<string>();
            List<String> VBFiles = new List<string>();
            List<String> otherFiles = new List<string>();

            // Extensions are matched without regard to case, so "A.CS" counts as C#, while names
            // such as "x.csproj" fall through to otherFiles and each becomes a separate project.
            foreach(String file in files)
            {
                if (file.EndsWith(".cs", StringComparison.OrdinalIgnoreCase))
                {
                    CSFiles.Add(file);
                }
                else if (file.EndsWith(".vb", StringComparison.OrdinalIgnoreCase))
                {
                    VBFiles.Add(file);
                }
                else
                {
                    otherFiles.Add(file);
                }
            }

            // Mixed languages abort here, so at most one of the two source projects below is
            // built.
            if (CSFiles.Count > 0 && VBFiles.Count > 0)
            {
                Console.WriteLine("Cannot mix C# and VB sources.");
                throw new Exception();
            }

            List<DotNetProject> projects = new List<DotNetProject>();

            if (CSFiles.Count > 0)
            {
                projects.Add(BuildDotNetProject(CSFiles));
            }

            if (VBFiles.Count > 0)
            {
                projects.Add(BuildDotNetProject(VBFiles));
            }

            foreach(String file in otherFiles)
            {
                projects.Add(BuildDotNetProject(file));
            }

            AnalysisOptions AO = (castil_only) ? AnalysisOptions.CreateCastILFiles() : AnalysisOptions.MakeDefault();
            AO.RunExtensibility = false;

            // The null arguments are cast to explicit types so the compiler can pick the matching
            // constructor; the only collaborators supplied are the project list, the console
            // logger and the options.
            LaunchInformation result = new LaunchInformation (projects, (Dictionary<TechnicalProjectType, int>)null, new ConsoleLog(),
                                                          (DotNetInterfaces.ExtensibilityInRoslyn.IExtensibilityManager)null,
                                                          (DotNetInterfaces.ISrvCodePreprocessor)null,
                                                          (DotNetInterfaces.ExternalLinks.IExternalLinksEngine)null,
                                                          (DotNetInterfaces.WebClient.IAnalyzer)null,
                                                          (DotNetInterfaces.IMAv2)null, AO,
                                                          (Dictionary<String, List<String>>)null, (INativeFileReader)null, castil_only);

            // The LISA path is assigned only when -lisa was given, leaving the object's own
            // default otherwise.
            if (!LISA.Equals(String.Empty))
            {
                result.LISA = LISA;
            }

            return result;
        }
    }
}
