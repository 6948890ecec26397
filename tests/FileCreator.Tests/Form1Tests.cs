/*
 * Drives Form1 from end to end through FormRunner. Each test fills fields, clicks buttons and then
 * checks four kinds of result: label text and colour, the captions of message boxes collected in
 * r.Boxes, the files written to a temp folder, and values under Application.UserAppDataRegistry.
 * Tests that need to act while a run is in progress use r.Start, which calls their step on timer
 * ticks during the run. Raise and Press call the protected key handlers through reflection to
 * simulate typing. Dispose removes the temp folders and every stored setting, so no test inherits
 * state from another.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using WelveNix.Core;
using WelveNix.Windows;
using Xunit;

namespace FileCreator.Tests
{
    public class Form1Tests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test and disposes it afterwards, so this cleanup
        /// runs once per test. The close test reads the registry inside its own body, before this
        /// cleanup wipes it.
        /// </summary>
        public void Dispose()
        {
            FormRunner.DeleteFolders();
            // Only the values are deleted and the key itself is kept. The names are read first,
            // then each value is deleted in turn.
            foreach (string name in Application.UserAppDataRegistry.GetValueNames())
            {
                Application.UserAppDataRegistry.DeleteValue(name);
            }
        }

        /// <summary>
        /// The names are sorted so that they can be compared with an ordered array, whatever order
        /// the file system lists them in.
        /// </summary>
        private static string[] Names(string folder)
        {
            return Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(n => n).ToArray();
        }

        private static void AssertSizes(string folder, long lower, long upper)
        {
            // Assert.InRange is inclusive at both ends, so upper - 1 makes the allowed range
            // half-open. For example, 4096 and 6144 accept lengths from 4096 to 6143 bytes.
            Assert.All(Directory.GetFiles(folder), f => Assert.InRange(new FileInfo(f).Length, lower, upper - 1));
        }

        private static bool Raise(Control box, string method, EventArgs args)
        {
            // OnKeyDown and OnKeyPress are protected members of Control, so they can only be
            // reached by reflection with NonPublic and Instance. The method returns Handled only
            // for a key press; every other kind of event gives false.
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(box, new object[] { args });
            return args is KeyPressEventArgs && ((KeyPressEventArgs)args).Handled;
        }

        private static bool Press(Control box, Keys key, char keyChar)
        {
            // The key-down is raised before the key press, in the order a real keystroke produces
            // them. The result tells the caller whether the character was swallowed.
            Raise(box, "OnKeyDown", new KeyEventArgs(key));
            return Raise(box, "OnKeyPress", new KeyPressEventArgs(keyChar));
        }

        [Fact]
        public void SettingsComeBackFromTheRegistry()
        {
            // The sizes are stored as strings and the scale as an integer, which are the same
            // types the close test later reads back. The trailing backslash checks that the folder
            // comes back exactly as it was stored.
            Application.UserAppDataRegistry.SetValue("FolderName", "/srv/kept\\");
            Application.UserAppDataRegistry.SetValue("BaseFileName", "kept");
            Application.UserAppDataRegistry.SetValue("FileExt", ".dat");
            Application.UserAppDataRegistry.SetValue("FileSize", "12");
            Application.UserAppDataRegistry.SetValue("FileSize2", "34");
            Application.UserAppDataRegistry.SetValue("BufferSize", "2048");
            Application.UserAppDataRegistry.SetValue("FileSizeScale", 3);

            FormRunner.Run(r =>
            {
                Assert.NotNull(r.Form.Icon);
                Assert.Equal("/srv/kept\\", r.Find<TextBox>("folderName").Text);
                Assert.Equal("kept", r.Find<TextBox>("baseFileName").Text);
                Assert.Equal(".dat", r.Find<TextBox>("fileExtension").Text);
                Assert.Equal("12", r.Find<TextBox>("fileSize").Text);
                Assert.Equal("34", r.Find<TextBox>("fileSize2").Text);
                Assert.Equal("2048", r.Find<TextBox>("bufferSize").Text);
                Assert.Equal(3, r.Find<ComboBox>("fileSizeScale").SelectedIndex);
            });
        }

        [Fact]
        public void PreviewShowsSizesAndBlocksAndTurnsRedOnBadInput()
        {
            FormRunner.Run(r =>
            {
                // Fill sets scale index 1, which the labels show as KB. Two files of 50 to 60 KB
                // give 100 to 120 KB in total. The expected block text fits 51200 - 1000 = 50200
                // bytes, which is 49 blocks of 1024 with 24 bytes left over, and 61440 - 1000 =
                // 60440 bytes, which is 59 blocks with 24 left over.
                r.Fill("2", "50", "60", "1024", "1000");
                Assert.Equal("50 KB-60 KB / 100 KB-120 KB", r.Find<Label>("summaryFileSize").Text);
                Assert.Equal("1 signature, 49-59 blocks [1 KB], 1 additional blocks ", r.Find<Label>("blocksLabel").Text);
                Assert.True(r.Find<Button>("start").Enabled);

                // A block size of zero makes the preview invalid. Both labels turn red and Start
                // is disabled.
                r.Set("bufferSize", "0");
                Assert.Equal(Color.Red, r.Find<Label>("summaryFileSize").ForeColor);
                Assert.Equal(Color.Red, r.Find<Label>("blocksLabel").ForeColor);
                Assert.False(r.Find<Button>("start").Enabled);

                // The block size is put back first, so that only the non-numeric upper size can be
                // the cause of the red label.
                r.Set("bufferSize", "1024");
                r.Set("fileSize2", "6x");
                Assert.Equal(Color.Red, r.Find<Label>("summaryFileSize").ForeColor);
                Assert.False(r.Find<Button>("start").Enabled);
            });
        }

        [Fact]
        public void NumberBoxesSwallowNonDigitsAndPastesAreStripped()
        {
            FormRunner.Run(r =>
            {
                var fileSize = r.Find<TextBox>("fileSize");
                // Press returns Handled. The letter must be swallowed and the digit must get
                // through.
                Assert.True(Press(fileSize, Keys.A, 'a'));
                Assert.False(Press(fileSize, Keys.D5, '5'));

                var numFiles = r.Find<TextBox>("numFiles");
                // The Ctrl+V key-down is raised before the paste. Because all the text is
                // selected, the paste replaces it, and only the digits are expected to remain.
                Raise(numFiles, "OnKeyDown", new KeyEventArgs(Keys.Control | Keys.V));
                numFiles.SelectAll();
                numFiles.Paste("1a2b3");
                Assert.Equal("123", numFiles.Text);
            });
        }

        [Fact]
        public void BrowsedFolderEndsInBackslash()
        {
            // A real folder is created so that the folder browser can open it. It is given without
            // a trailing backslash, and the result is expected to gain one.
            string folder = FormRunner.NewFolder();
            FormRunner.Run(r =>
            {
                r.Set("folderName", folder);
                // The default answer would close the dialog. Clicking OK instead accepts the
                // folder that was offered.
                r.Answer = box => box.Controls.OfType<Button>().Single(b => b.Text == "OK").PerformClick();
                r.Click("browseForFolder");
                Assert.Equal(folder + "\\", r.Find<TextBox>("folderName").Text);
            });
        }

        [Fact]
        public void NamesFileIsChosenInTheFileChooser()
        {
            string namesFile = Path.Combine(FormRunner.NewFolder(), "names.txt");
            File.WriteAllText(namesFile, "alpha;beta;");
            FormRunner.Run(r =>
            {
                r.Answer = box =>
                {
                    // The editable combo box, the only one with the DropDown style, is where the
                    // file name is typed. The path is put there and Open is clicked.
                    box.Controls.OfType<ComboBox>().Single(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = namesFile;
                    box.Controls.OfType<Button>().Single(b => b.Text == "Open").PerformClick();
                };
                r.Click("browseForFileNamesFile");
                Assert.Equal(new[] { "Choose name file" }, r.Boxes);
                Assert.Equal(namesFile, r.Find<TextBox>("fileNamesFile").Text);
            });
        }

        [Fact]
        public void CreatesNumberedFilesOfRandomSize()
        {
            FormRunner.Run(r =>
            {
                // At KB scale, sizes of 4 to 6 give lengths from 4096 to 6143 bytes. The file
                // names are the base name numbered from 1.
                string folder = r.Fill("3", "4", "6", "1024", "512");
                r.Click("start");
                Assert.Equal(new[] { "Completed" }, r.Boxes);
                Assert.Equal(new[] { "data1.bin", "data2.bin", "data3.bin" }, Names(folder));
                AssertSizes(folder, 4096, 6144);
                Assert.True(r.Find<Button>("start").Enabled);
            });
        }

        [Fact]
        public void NamesFromTheNamesFileGetANumberWhenTaken()
        {
            string namesFile = Path.Combine(FormRunner.NewFolder(), "names.txt");
            File.WriteAllText(namesFile, "alpha;beta;");
            FormRunner.Run(r =>
            {
                string folder = r.Fill("3", "4", "6", "1024", "512");
                r.Set("fileNamesFile", namesFile);
                r.Click("start");
                string[] names = Names(folder);
                Assert.Equal(3, names.Length);
                Assert.All(names, n => Assert.Matches("^(alpha|beta)[12]?\\.bin$", n));
                Assert.Contains(names, n => Regex.IsMatch(n, "[12]\\.bin$"));
                AssertSizes(folder, 4096, 6144);
            });
        }

        [Fact]
        public void FieldRulesStopTheRunWithAnError()
        {
            FormRunner.Run(r =>
            {
                // Four invalid setups are tried in turn: an empty base name, an upper size below
                // the lower one, an empty upper size and a names file that does not exist. Each
                // one must show an Error box, create no file and leave Start and Quit enabled.
                string folder = r.Fill("3", "4", "6", "1024", "512");
                r.Set("baseFileName", string.Empty);
                r.Click("start");

                r.Set("baseFileName", "data");
                r.Set("fileSize2", "3");
                r.Click("start");

                r.Set("fileSize2", string.Empty);
                r.Click("start");

                r.Set("fileSize2", "6");
                r.Set("fileNamesFile", Path.Combine(folder, "missing.txt"));
                r.Click("start");

                Assert.Equal(new[] { "Error", "Error", "Error", "Error" }, r.Boxes);
                Assert.Empty(Names(folder));
                Assert.True(r.Find<Button>("start").Enabled);
                Assert.True(r.Find<Button>("quit").Enabled);
            });
        }

        [Fact]
        public void SizesFromTwoGibibytesUpAreWritten()
        {
            FormRunner.Run(r =>
            {
                // At KB scale, 2097152 KB is 2^31 bytes, one more than int.MaxValue, and the upper
                // size is 1 KB above that. The step waits until the first file appears and then
                // cancels the run.
                string folder = r.Fill("1", "2097152", "2097153", "16777216", "1024");
                bool seen = false;
                r.Start(() =>
                {
                    seen = Names(folder).Length == 1;
                    if (seen)
                    {
                        r.Click("cancelProgress");
                    }
                    return seen;
                });
                Assert.True(seen);
                // Once the run is cancelled, the partly written file must be gone.
                Assert.Empty(Names(folder));
            });
        }

        [Fact]
        public void PauseHoldsTheRunUntilResumed()
        {
            FormRunner.Run(r =>
            {
                string folder = r.Fill("50", "8", "9", "4096", "256");
                var clock = new Stopwatch();
                string pauseText = null;
                int atPause = -1;
                int afterPause = -1;
                r.Start(() =>
                {
                    // On the first tick, Pause is clicked and the clock starts. The button text is
                    // read straight afterwards, while the run is still paused.
                    if (!clock.IsRunning)
                    {
                        r.Click("Pause");
                        pauseText = r.Find<Button>("Pause").Text;
                        clock.Start();
                    }
                    else if (atPause < 0 && clock.ElapsedMilliseconds > 100)
                    {
                        // The files are counted once, 100 ms into the pause. The atPause < 0 check
                        // stops this branch from running again.
                        atPause = Names(folder).Length;
                    }
                    else if (clock.ElapsedMilliseconds > 400)
                    {
                        // The count after 400 ms must equal the earlier count, which shows that
                        // nothing was written while paused. Clicking Pause again resumes the run.
                        afterPause = Names(folder).Length;
                        r.Click("Pause");
                        return true;
                    }
                    return false;
                });
                Assert.Equal("Resume", pauseText);
                // The pause must come after at least one file is written and before the last file
                // is finished.
                Assert.InRange(atPause, 1, 49);
                Assert.Equal(atPause, afterPause);
                Assert.Equal(50, Names(folder).Length);
                Assert.Equal(new[] { "Completed" }, r.Boxes);
            });
        }

        [Fact]
        public void CancelStopsTheRunAndLeavesNoUnfinishedFile()
        {
            FormRunner.Run(r =>
            {
                string folder = r.Fill("50", "8", "9", "4096", "256");
                r.Start(() =>
                {
                    // The run is cancelled on the first tick. A Completed box is still expected
                    // afterwards.
                    r.Click("cancelProgress");
                    return true;
                });
                Assert.Equal(new[] { "Completed" }, r.Boxes);
                Assert.InRange(Names(folder).Length, 0, 49);
                // Every file that remains must be a full 8 to 9 KB file, which shows that no
                // partly written file is left behind.
                AssertSizes(folder, 8192, 9216);
            });
        }

        [Fact]
        public void ClosingIsRefusedDuringARunAndSettingsAreWrittenOnClose()
        {
            // The result is captured outside the lambda so it can be checked after Run returns and
            // the form is gone.
            bool openAfterClose = false;
            FormRunner.Run(r =>
            {
                r.Fill("50", "8", "9", "4096", "256");
                r.Set("baseFileName", "written");
                r.Start(() =>
                {
                    // Closing during a run brings up "Cancel progress?". The runner's default
                    // answer closes that box, and the form must stay open.
                    r.Form.Close();
                    openAfterClose = !r.Form.IsDisposed && r.Form.Visible;
                    r.Click("cancelProgress");
                    return true;
                });
                Assert.Equal(new[] { "Cancel progress?", "Completed" }, r.Boxes);
            });
            // These checks run after Run has returned, so the form has closed and saved its
            // settings. FileSize is read back as a string and FileSizeScale as an integer.
            Assert.True(openAfterClose);
            Assert.Equal("written", Application.UserAppDataRegistry.GetValue("BaseFileName"));
            Assert.Equal("8", Application.UserAppDataRegistry.GetValue("FileSize"));
            Assert.Equal(1, Application.UserAppDataRegistry.GetValue("FileSizeScale"));
        }

        [Fact]
        public void StoredPlacementComesBack()
        {
            // The placement is stored under "Form1" as text made by StringSerializer. Only the
            // width and height are checked after loading.
            var stored = new FormSettings { Left = 20, Top = 30, Width = 900, Height = 400, WindowState = FormWindowState.Normal };
            Application.UserAppDataRegistry.SetValue("Form1", StringSerializer.Serialize(stored));
            FormRunner.Run(r =>
            {
                Assert.Equal(900, r.Form.Width);
                Assert.Equal(400, r.Form.Height);
            });
        }
    }
}
