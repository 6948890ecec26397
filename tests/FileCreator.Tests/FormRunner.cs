using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace FileCreator.Tests
{
    /// <summary>
    /// Runs Form1 as Main does, with Application.Run on a thread of its own, and takes a test's
    /// steps once the form is shown. A timer answers every other open form (message boxes and
    /// dialogs), closing it unless Answer says otherwise, and keeps its caption in Boxes.
    /// </summary>
    internal sealed class FormRunner
    {
        public Form1 Form;
        public readonly List<string> Boxes = new List<string>();
        public Action<Form> Answer = box => box.Close();

        private Exception error;

        public static void Run(Action<FormRunner> steps)
        {
            var runner = new FormRunner();
            var thread = new Thread(() =>
            {
                // A form that cannot be made, such as with no display, fails the test rather
                // than leaving its steps unrun.
                try
                {
                    ThreadExceptionEventHandler onError = (s, e) => runner.error = runner.error ?? e.Exception;
                    Application.ThreadException += onError;
                    runner.Form = new Form1();
                    var answered = new HashSet<Form>();
                    var boxes = new System.Windows.Forms.Timer { Interval = 20 };
                    boxes.Tick += (s, e) =>
                    {
                        foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f != runner.Form && answered.Add(f)).ToArray())
                        {
                            runner.Boxes.Add(box.Text);
                            runner.Answer(box);
                        }
                    };
                    boxes.Start();
                    runner.Form.Shown += (s, e) =>
                    {
                        try
                        {
                            steps(runner);
                        }
                        catch (Exception ex)
                        {
                            runner.error = ex;
                        }
                        runner.Form.Close();
                    };
                    Application.Run(runner.Form);
                    boxes.Dispose();
                    Application.ThreadException -= onError;
                }
                catch (Exception ex)
                {
                    runner.error = ex;
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            if (runner.error != null)
            {
                ExceptionDispatchInfo.Capture(runner.error).Throw();
            }
        }

        public T Find<T>(string name) where T : Control
        {
            return (T)this.Form.Controls.Find(name, true).Single();
        }

        public void Set(string name, string text)
        {
            this.Find<Control>(name).Text = text;
        }

        public void Click(string name)
        {
            this.Find<Button>(name).PerformClick();
        }

        /// <summary>
        /// Clicks Start with step called on each timer tick of the run until it returns true. The
        /// timer ticks on to the end of the run: once a process has run one message loop, Mono's
        /// Application.DoEvents can wait for the next timer tick, so a short one keeps the run
        /// going at its own pace.
        /// </summary>
        public void Start(Func<bool> step)
        {
            var timer = new System.Windows.Forms.Timer { Interval = 1 };
            bool busy = false;
            bool done = false;
            timer.Tick += (s, e) =>
            {
                if (busy || done)
                {
                    return;
                }
                busy = true;
                try
                {
                    done = step();
                }
                catch (Exception ex)
                {
                    done = true;
                    this.error = ex;
                }
                busy = false;
            };
            timer.Start();
            this.Click("start");
            timer.Dispose();
        }

        /// <summary>
        /// Fills the fields of a run into a new folder, given as the folder box holds it after
        /// folderName_Validated: with a trailing backslash.
        /// </summary>
        public string Fill(string numFiles, string lower, string upper, string blockSize, string signatureSize)
        {
            string folder = NewFolder();
            this.Set("folderName", folder + "\\");
            this.Set("baseFileName", "data");
            this.Set("fileExtension", ".bin");
            this.Set("fileNamesFile", string.Empty);
            this.Find<ComboBox>("fileSizeScale").SelectedIndex = 1;
            this.Set("numFiles", numFiles);
            this.Set("fileSize", lower);
            this.Set("fileSize2", upper);
            this.Set("bufferSize", blockSize);
            this.Set("signatureBlockSize", signatureSize);
            return folder;
        }

        public static void DeleteFolders()
        {
            foreach (string folder in Directory.GetDirectories(Path.GetTempPath(), "FileCreator.Tests.*"))
            {
                Directory.Delete(folder, true);
            }
        }

        public static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "FileCreator.Tests." + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }
    }
}
