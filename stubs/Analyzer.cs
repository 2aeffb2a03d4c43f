// Stand-in for the .NET analyzer: it writes no CASTIL files and only reports, through the launch
// information's log, what it was handed and would analyze.
using DotNetInterfaces;
using DotNetInterfaces.ExtensibilityInRoslyn;
using DotNetInterfaces.ExternalLinks;
using System;
using System.Collections.Generic;
using System.IO;

namespace Roslyn.DotNet
{
    public class LaunchInformation
    {
        public List<DotNetProject> Projects { get; }
        public ICastLog Log { get; }
        public AnalysisOptions Options { get; }
        public String LISA { get; set; } = Path.Combine(Path.GetTempPath(), "LISA");

        public LaunchInformation(List<DotNetProject> projects, Dictionary<TechnicalProjectType, int> technicalProjects, ICastLog log,
                                 IExtensibilityManager extensibilityManager, ISrvCodePreprocessor preprocessor,
                                 IExternalLinksEngine externalLinks, DotNetInterfaces.WebClient.IAnalyzer webAnalyzer,
                                 IMAv2 ma, AnalysisOptions options, Dictionary<String, List<String>> extraFiles,
                                 INativeFileReader nativeFileReader, bool castil_only)
        {
            Projects = projects;
            Log = log;
            Options = options;
        }
    }

    public static class Analyzer
    {
        public static void Launch(LaunchInformation info)
        {
            ICastLog log = info.Log;
            log.log("LISA: " + info.LISA, LogLevel.Info);
            log.log("CASTIL files only: " + info.Options.CastILFilesOnly, LogLevel.Info);

            foreach(DotNetProject project in info.Projects)
            {
                if (!project.ToBeAnalyzed)
                {
                    continue;
                }

                if (project.ShouldReadProjectFile)
                {
                    log.log("Project file: " + project.Path, LogLevel.Info);
                    continue;
                }

                log.log("Project: " + project.Path + " (" + project.Language + ", " + project.Type + ")", LogLevel.Info);
                foreach(SourceFile file in project.SourceFiles)
                {
                    log.log("  Source: " + file.AbsolutePath + " (" + file.BuildAction + ")", LogLevel.Info);
                }
                foreach(LinkReference reference in project.AssemblyRefs)
                {
                    log.log("  Reference: " + reference.AbsolutePath, LogLevel.Info);
                }
            }
        }
    }
}
