// Stand-in for the analyzer's interface library: only the types and members that the launcher uses.
using System;
using System.Collections.Generic;

namespace DotNetInterfaces
{
    public enum LogLevel
    {
        Info
    }

    public interface ICastLog
    {
        void log(string s, LogLevel level);
        bool IsDebugLogEnabled();
    }

    public enum Languages
    {
        CSharp,
        VBNET
    }

    public enum NetFrameworkVersion
    {
        Net_4_7
    }

    public enum TechnicalProjectType
    {
    }

    public class SourceFile
    {
        public String AbsolutePath { get; set; }
        public String BuildAction { get; set; }
    }

    public class LinkReference
    {
        public String AbsolutePath { get; set; }
    }

    public class DotNetProject
    {
        public enum ProjectType
        {
            Unknown,
            Console
        }

        public Languages Language { get; set; }
        public List<SourceFile> SourceFiles { get; } = new List<SourceFile>();
        public bool ShouldReadProjectFile { get; set; } = true;
        public String Path { get; set; }
        public bool ToBeAnalyzed { get; set; }
        public ProjectType Type { get; set; }
        public NetFrameworkVersion FrameworkVersion { get; set; }
        public List<LinkReference> AssemblyRefs { get; set; }
    }

    public class AnalysisOptions
    {
        public bool CastILFilesOnly { get; private set; }
        public bool RunExtensibility { get; set; }

        public static AnalysisOptions CreateCastILFiles()
        {
            return new AnalysisOptions { CastILFilesOnly = true };
        }

        public static AnalysisOptions MakeDefault()
        {
            return new AnalysisOptions();
        }
    }

    public interface ISrvCodePreprocessor
    {
    }

    public interface IMAv2
    {
    }

    public interface INativeFileReader
    {
    }

    namespace ExtensibilityInRoslyn
    {
        public interface IExtensibilityManager
        {
        }
    }

    namespace ExternalLinks
    {
        public interface IExternalLinksEngine
        {
        }
    }

    namespace WebClient
    {
        public interface IAnalyzer
        {
        }
    }
}
