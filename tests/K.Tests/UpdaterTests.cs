/*
 * Tests how the updater applies a package over a throwaway program folder. Each test writes old
 * files and a zip package into that folder, builds an UpgradeHelper from an UpgradeParam and the
 * folder, calls Apply, and checks the returned count of written files and what the folder then
 * holds. The tests expect packaged files to replace or add files, and expect the program's config,
 * the running updater and assemblies it has loaded to stay as they were. A missing package must
 * throw before anything changes, and one test covers how UpgradeTool picks which updater to start.
 */
using ICSharpCode.SharpZipLib.Zip;
using K.Updater.Helper;
using K.Updater.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Xunit;

namespace K.Tests
{
    /// <summary>
    /// K.Updater: applying the upgrade package over the program folder.
    /// </summary>
    public class UpdaterTests : IDisposable
    {
        /// <summary>
        /// A new GUID-named folder is made per instance, and xUnit builds one instance per test, so
        /// tests never see each other's files.
        /// </summary>
        private readonly string appDir = Path.Combine(Path.GetTempPath(), "kupdater-" + Guid.NewGuid().ToString("N"));

        public UpdaterTests()
        {
            Directory.CreateDirectory(appDir);
        }

        public void Dispose()
        {
            // Recursive delete removes everything the test wrote, packages included.
            Directory.Delete(appDir, true);
        }

        private void WriteFile(string relative, string text)
        {
            var path = Path.Combine(appDir, relative);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
        }

        private string ReadFile(string relative) => File.ReadAllText(Path.Combine(appDir, relative));

        /// <summary>
        /// namesAndTexts alternates entry name and entry text, so its length must be even:
        /// ("a.dll", "new") makes one entry. Names keep their slashes, so "sub/K.Core.dll" becomes
        /// a nested entry.
        /// </summary>
        private void WritePackage(string relative, params string[] namesAndTexts)
        {
            var path = Path.Combine(appDir, relative);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // Disposing the ZipOutputStream finishes the archive and closes the file, so the
            // package is complete before the helper reads it.
            using (var zip = new ZipOutputStream(File.Create(path)))
            {
                for (var i = 0; i < namesAndTexts.Length; i += 2)
                {
                    zip.PutNextEntry(new ZipEntry(namesAndTexts[i]));
                    // Entry text is written as UTF-8, which ReadFile reads back unchanged.
                    var bytes = Encoding.UTF8.GetBytes(namesAndTexts[i + 1]);
                    zip.Write(bytes, 0, bytes.Length);
                    zip.CloseEntry();
                }
            }
        }

        [Fact]
        public void Apply_WithTheCashiersArguments_ReplacesPackagedFilesAndLeavesTheRest()
        {
            WriteFile("K.WindowShell.exe", "old main");
            WriteFile("sub/K.Core.dll", "old core");
            WriteFile("keep.txt", "kept");
            WriteFile("K.WindowShell.exe.config", "settings");
            // The cashier passes the package path relative to the program folder, its version and its file name.
            // A package made from the program folder also carries the program's config (its settings).
            WritePackage("data/upgrade/pos.zip",
                "K.WindowShell.exe", "new main",
                "sub/K.Core.dll", "new core",
                "plugins/New.dll", "added",
                "K.WindowShell.exe.config", "packaged settings");
            var progress = new List<int>();
            var helper = new UpgradeHelper(new UpgradeParam("data/upgrade/pos.zip", "2.0.5.0.24092401", "K.WindowShell.exe"), appDir)
            {
                OnProgress = (percent, name) => progress.Add(percent),
            };

            var written = helper.Apply();

            // Four entries were packaged but the config is not overwritten, so 3 files are
            // written: the main exe, the core dll and the new plugin.
            Assert.Equal(3, written);
            Assert.Equal("new main", ReadFile("K.WindowShell.exe"));
            Assert.Equal("new core", ReadFile("sub/K.Core.dll"));
            Assert.Equal("added", ReadFile("plugins/New.dll"));
            Assert.Equal("kept", ReadFile("keep.txt"));
            Assert.Equal("settings", ReadFile("K.WindowShell.exe.config"));
            // Only the final progress report is checked, and it must reach 100.
            Assert.Equal(100, progress[progress.Count - 1]);
            // The third UpgradeParam argument names the main file, which is resolved against the
            // program folder.
            Assert.Equal(Path.Combine(appDir, "K.WindowShell.exe"), helper.MainFilePath);
        }

        [Fact]
        public void Apply_SkipsTheRunningUpdaterItself()
        {
            WriteFile("K.Updater.exe", "running updater");
            WritePackage("p.zip", "K.Updater.exe", "packaged updater", "a.dll", "new");
            var helper = new UpgradeHelper(new UpgradeParam("p.zip", "1", "K.WindowShell.exe"), appDir)
            {
                SelfPath = Path.Combine(appDir, "K.Updater.exe"),
            };

            // Of the two entries, the one matching SelfPath is skipped, so the count is 1.
            Assert.Equal(1, helper.Apply());
            Assert.Equal("running updater", ReadFile("K.Updater.exe"));
            Assert.Equal("new", ReadFile("a.dll"));
        }

        [Fact]
        public void Apply_SkipsTheAssembliesTheUpdaterHasLoaded()
        {
            // A package made from the program folder holds the zip library the running updater loaded from there.
            var zipLib = Path.Combine(appDir, "ICSharpCode.SharpZipLib.dll");
            // The zip library is copied into the program folder and loaded from there, so it
            // counts as an assembly the process has loaded from that folder. Its bytes are
            // recorded for comparison after Apply.
            File.Copy(typeof(ZipFile).Assembly.Location, zipLib);
            System.Reflection.Assembly.LoadFile(zipLib);
            var loadedBytes = File.ReadAllBytes(zipLib);
            WritePackage("p.zip", "ICSharpCode.SharpZipLib.dll", "packaged", "K.WindowShell.exe", "new main");
            var helper = new UpgradeHelper(new UpgradeParam("p.zip", "1", "K.WindowShell.exe"), appDir);

            Assert.Equal(1, helper.Apply());
            Assert.Equal(loadedBytes, File.ReadAllBytes(zipLib));
            Assert.Equal("new main", ReadFile("K.WindowShell.exe"));
        }

        [Fact]
        public void Apply_MissingPackage_ThrowsAndChangesNothing()
        {
            WriteFile("K.WindowShell.exe", "old main");
            var helper = new UpgradeHelper(new UpgradeParam("data/upgrade/none.zip", "1", "K.WindowShell.exe"), appDir);

            var ex = Assert.Throws<FileNotFoundException>(() => helper.Apply());
            // The exception names the full path, which is the relative package path joined to the
            // program folder.
            Assert.Equal(Path.Combine(appDir, "data/upgrade/none.zip"), ex.FileName);
            Assert.Equal("old main", ReadFile("K.WindowShell.exe"));
        }

        /// <summary>
        /// The cashier's side (K.Controls UpgradeTool): the updater is taken from beside the package reported by the
        /// heartbeat into the program folder; without one there, the program's own K.Updater.exe is started.
        /// </summary>
        [Fact]
        public void UpgradeTool_BringsTheUpdaterBesideThePackage_ElseNamesTheProgramsOwn()
        {
            WritePackage("upgrade/2.0.5.0.24092402.zip", "K.WindowShell.exe", "new main");
            var package = Path.Combine(appDir, "upgrade/2.0.5.0.24092402.zip");
            var tool = new K.Controls.Tools.UpgradeTool(package, "");
            // With no updater exe beside the package, nothing is copied and FindNewestUpdateExe
            // falls back to "K.Updater.exe".
            Assert.False(tool.CopyUpgradeFile());
            Assert.Equal("K.Updater.exe", tool.FindNewestUpdateExe());

            WriteFile("upgrade/Pkg.Updater.exe", "packaged updater");
            // The updater is copied into the test host's base directory, not into appDir, so the
            // finally block deletes it to keep it from outliving the test.
            var copied = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Pkg.Updater.exe");
            try
            {
                Assert.True(tool.CopyUpgradeFile());
                Assert.Equal("packaged updater", File.ReadAllText(copied));
                Assert.Equal("Pkg.Updater.exe", tool.FindNewestUpdateExe());
            }
            finally
            {
                File.Delete(copied);
            }
        }

        [Fact]
        public void WithoutArguments_DefaultsApplyUpgradeZipAndRestartTheShell()
        {
            WriteFile("K.WindowShell.exe", "old main");
            WritePackage(UpgradeParam.DefaultUpgradeFileName, "K.WindowShell.exe", "new main");
            var helper = new UpgradeHelper(new UpgradeParam(), appDir);

            Assert.Equal(1, helper.Apply());
            Assert.Equal("new main", ReadFile("K.WindowShell.exe"));
            Assert.Equal(Path.Combine(appDir, "upgrade.zip"), helper.PackagePath);
            Assert.Equal(Path.Combine(appDir, "K.WindowShell.exe"), helper.MainFilePath);
        }
    }
}
