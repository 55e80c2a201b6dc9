/*
 * Each test copies ConfigWriter.exe from the test output folder into a fresh temporary bin folder,
 * runs it as a separate process with installer-style arguments, and then reads the ini it leaves
 * in the folder above. The constructor builds that two-level layout, and Dispose deletes the whole
 * tree, so no test sees another's files. Run waits for the process to end, and the assertions then
 * check what is in the file.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace drataTix.Tests
{
    // The installer post-step run as Setup runs it: ConfigWriter.exe started with its arguments
    // from a program folder; it writes ensochemLab.ini into the folder above.
    public class ConfigWriterTests : IDisposable
    {
        /// <summary>
        /// A GUID in the folder name keeps repeated or parallel runs apart, and xUnit makes a new
        /// instance for each test, so each test gets its own root.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "cw" + Guid.NewGuid().ToString("N"));
        private readonly string ini;
        private readonly string exe;

        public ConfigWriterTests()
        {
            string bin = Path.Combine(root, "bin");
            Directory.CreateDirectory(bin);
            exe = Path.Combine(bin, "ConfigWriter.exe");
            // The exe goes into a subfolder because the ini is expected one level above it, in
            // root.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ConfigWriter.exe"), exe);
            ini = Path.Combine(root, "ensochemLab.ini");
        }

        public void Dispose()
        {
            Directory.Delete(root, true);
        }

        private void Run(string arguments)
        {
            // Type.GetType("Mono.Runtime") is non-null only under Mono, where the exe is started
            // through the mono launcher with its quoted path as the first argument.
            bool mono = Type.GetType("Mono.Runtime") != null;
            ProcessStartInfo info = mono
                ? new ProcessStartInfo("mono", "\"" + exe + "\" " + arguments)
                : new ProcessStartInfo(exe, arguments);
            info.UseShellExecute = false;
            using (Process p = Process.Start(info))
            {
                // WaitForExit returns false after 60 seconds; the exit code is not checked, only
                // the file read afterwards.
                Assert.True(p.WaitForExit(60000), "ConfigWriter did not end");
            }
        }

        [Fact]
        public void WritesBothSectionsWithQuotesStrippedAndAutoLogin()
        {
            Run("\"/URL=\\\"http://localhost/ecl/\\\"\" /AUTOLOGIN=1");

            string[] lines = File.ReadAllLines(ini);
            Assert.Equal("[jalvimexLab]", lines[0]);
            Assert.Equal("Service=http://localhost/ecl/", lines[1]);
            Assert.Equal("NeedLogin=0", lines[2]);
            Assert.Contains("[ASP]", lines);
            Assert.Contains("DbAdministration=DbAdmin.aspx", lines);
        }

        [Fact]
        public void KeepsAnUrlHoldingEquals()
        {
            // The value holds a second '='; the expected Service line keeps everything after
            // "/URL=".
            Run("/URL=http://localhost/ecl/?db=main /AUTOLOGIN=1");

            Assert.Equal("Service=http://localhost/ecl/?db=main", File.ReadAllLines(ini)[1]);
        }

        [Fact]
        public void NeedLoginOnlyWithAutoLoginOne()
        {
            Run("/URL=http://localhost/ /AUTOLOGIN=0");

            string text = File.ReadAllText(ini);
            Assert.Contains("Service=http://localhost/", text);
            Assert.DoesNotContain("NeedLogin", text);
            Assert.Contains("[ASP]", text);
        }

        [Fact]
        public void LeavesAnExistingConfigurationAlone()
        {
            // The exact text comparison afterwards shows the file was neither rewritten nor
            // appended to.
            File.WriteAllText(ini, "[jalvimexLab]\r\nService=http://other/\r\n");

            Run("/URL=http://localhost/ /AUTOLOGIN=1");

            Assert.Equal("[jalvimexLab]\r\nService=http://other/\r\n", File.ReadAllText(ini));
        }
    }
}
