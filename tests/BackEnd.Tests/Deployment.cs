using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BackEnd.Tests
{
    /// <summary>
    /// Where the build deployed the plug-ins: the PUBLIC folder that the Shell32 stand-in answers
    /// with, set from the start. Tests that change PUBLIC put it back with Use().
    /// </summary>
    internal static class Deployment
    {
        public static readonly string RepoRoot = FindRoot();

        public static readonly string Public = Path.Combine(RepoRoot, "bin", "PUBLIC");

        static Deployment()
        {
            Use();
        }

        private static string FindRoot()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "BackEnd.sln")))
            {
                dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
            }
            return dir;
        }

        /// <summary>
        /// Points the Shell32 stand-in at the given PUBLIC folder (the build's when null).
        /// </summary>
        public static void Use(string publicFolder = null)
        {
            Environment.SetEnvironmentVariable("PUBLIC", publicFolder ?? Public);
        }
    }
}
