/*
 * Saves a form's position, size and window state to the per-user application registry key when the
 * form closes, and restores them when it loads, keyed by the form's Name. Monitor attaches the
 * Load and Closing handlers, so it must run before the form loads for saved values to apply. The
 * settings travel as XML through StringSerializer, which is why the fields are public and a
 * parameterless constructor exists. Forms that share a Name share one stored value.
 */
using System.Windows.Forms;

namespace WelveNix.Windows
{
    using System;
    using System.Xml.Serialization;
    using Core;

    using Microsoft.Win32;

    public class FormSettings
    {
        public int Top = 0;
        public int Left = 0;
        public int Width = 0;
        public int Height = 0;
        public FormWindowState WindowState;

        public FormSettings()
        {
            //
            // Default constructor
            //
        }

        /// <summary>
        /// Constructor that gets the current size and position from a Form
        /// </summary>
        public FormSettings(Form form)
        {
            Left = form.Left;
            Top = form.Top;
            Width = form.Width;
            Height = form.Height;
            WindowState = form.WindowState;
        }

        public static void Monitor(Form form)
        {
            form.Closing += FormClosing;
            form.Load += FormLoad;
        }

        private static void SaveFormPosition(Form form)
        {
            var settings = new FormSettings();

            // A form closed while minimized comes back in its normal state, not hidden.
            settings.WindowState = form.WindowState == FormWindowState.Minimized ? FormWindowState.Normal : form.WindowState;

            // Returning the form to Normal first means the bounds read below are its restore
            // bounds, not the maximized ones.
            if (form.WindowState != FormWindowState.Normal)
            {
                form.WindowState = FormWindowState.Normal;
            }

            settings.Left = form.Left;
            settings.Top = form.Top;
            settings.Width = form.Width;
            settings.Height = form.Height;

            string text = StringSerializer.Serialize(settings);

            Application.UserAppDataRegistry.SetValue(form.Name, text);
        }

        private static void LoadFormPosition(Form form)
        {
            // A missing value yields the empty-string default and leaves the form's bounds
            // untouched.
            string text = (string) Application.UserAppDataRegistry.GetValue(form.Name, string.Empty);

            if (text != string.Empty)
            {
                var settings = (FormSettings) StringSerializer.Deserialize(text, typeof(FormSettings));

                // Bounds are applied before WindowState, so a form saved maximized keeps its
                // normal bounds for when it is restored.
                form.Left = settings.Left;
                form.Top = settings.Top;
                form.Height = settings.Height;
                form.Width = settings.Width;
                form.WindowState = settings.WindowState;
            }
        }

        private static void FormLoad(object sender, EventArgs e)
        {
            var form = (Form) sender;
            LoadFormPosition(form);
        }

        private static void FormClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            var form = (Form) sender;
            SaveFormPosition(form);
        }
    }
}
