namespace torneTec.Veos.Common.Components.SystemBuilder
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;

    /// <summary>
    /// Information about a TSM: a C compiler (gcc or clang) of this system.
    /// </summary>
    public class TsmInformation : ITsmInformation
    {
        private TsmInformation(string compiler, string version, string machine, string userName)
        {
            CompilerName = compiler;
            CompilerVersion = version;
            TargetBoard = machine;
            CompilerUserName = userName;
        }

        /// <inheritdoc />
        public string CompilerUserName { get; }

        /// <inheritdoc />
        public string CompilerName { get; }

        /// <inheritdoc />
        public string CompilerVersion { get; }

        /// <inheritdoc />
        public string TargetBoard { get; }

        /// <inheritdoc />
        public string TsmString => TargetBoard + "_" + CompilerName + "_" + CompilerVersion;

        /// <inheritdoc />
        public string ObjectFileExtension => ".o";

        /// <inheritdoc />
        public string LibraryFileExtension => ".a";

        /// <inheritdoc />
        public bool CodeCoverageSupported => true;

        /// <inheritdoc />
        public bool CodeSizeAnalysisSupported => true;

        /// <summary>
        /// Returns the TSM of the given compiler command, or null if it doesn't run on this system.
        /// </summary>
        internal static TsmInformation Find(string compiler)
        {
            try
            {
                string version, machine, userName;
                return Run(compiler, new[] { "-dumpversion" }, out version) == 0 && Run(compiler, new[] { "-dumpmachine" }, out machine) == 0
                    && Run(compiler, new[] { "--version" }, out userName) == 0
                    ? new TsmInformation(compiler, version.Trim(), machine.Trim(), userName.Split('\n')[0].Trim()) : null;
            }
            catch (Win32Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Runs a tool to its end and returns its exit code; output holds what it wrote to stdout and stderr.
        /// </summary>
        internal static int Run(string file, IEnumerable<string> arguments, out string output, Action<Process> started = null, string directory = null)
        {
            var info = new ProcessStartInfo(file) { RedirectStandardOutput = true, RedirectStandardError = true, WorkingDirectory = directory ?? string.Empty };
            foreach (var argument in arguments)
            {
                info.ArgumentList.Add(argument);
            }

            var process = Process.Start(info);
            started?.Invoke(process);
            var error = process.StandardError.ReadToEndAsync();
            output = process.StandardOutput.ReadToEnd() + error.Result;
            process.WaitForExit();
            return process.ExitCode;
        }
    }
}
