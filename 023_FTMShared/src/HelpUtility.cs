/*
 * Shows application help. Full editions open the help file through Windows Forms Help, owned by a
 * hidden form, and then move the help window to a saved rectangle. The starter edition opens a
 * separate lite help file instead, throttled by a 500 ms timer. Controls register a keyword per
 * control type, and HandleHelpRequested uses it to open the matching topic.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace FTM.Shared
{
    public class HelpUtility
    {
        private static Form _helpForm;
        private static readonly Dictionary<Type, string> _helpKeywords = new Dictionary<Type, string>();
        /// <summary>
        /// Cleared when starter help opens and set again by the timer tick, so ShowHelpStarter
        /// ignores calls for 500 ms after each run.
        /// </summary>
        private static bool _showHelp = true;
        private static Timer _timer;

        private HelpUtility()
        {
        }

        /// <summary>
        /// Created lazily and given a handle through CreateControl so it can own the help window;
        /// it is never shown here.
        /// </summary>
        public static Form HelpForm
        {
            get
            {
                if (_helpForm == null)
                {
                    _helpForm = new Form();
                    _helpForm.CreateControl();
                }
                return _helpForm;
            }
        }

        private static Timer GetTimer()
        {
            if (_timer == null)
            {
                _timer = new Timer();
                _timer.Interval = 500;
                _timer.Tick += timer_Tick;
            }
            return _timer;
        }

        private static void timer_Tick(object sender, EventArgs e)
        {
            _showHelp = true;
            _timer.Stop();
        }

        /// <summary>
        /// In the starter edition the url is ignored. Unlike the other overloads, this one does not
        /// move the help window afterwards.
        /// </summary>
        public static void ShowHelp(string url)
        {
            if (!InstallerLib.RegistryManager.IsStarterEdition)
                Help.ShowHelp(HelpForm, url);
            else
                ShowHelpStarter();
        }

        public static void ShowHelp(string url, HelpNavigator command)
        {
            if (!InstallerLib.RegistryManager.IsStarterEdition)
            {
                Help.ShowHelp(HelpForm, url, command);
                MoveHelpWindow();
            }
            else
                ShowHelpStarter();
        }

        public static void ShowHelp(string url, HelpNavigator command, object parameter)
        {
            if (!InstallerLib.RegistryManager.IsStarterEdition)
            {
                Help.ShowHelp(HelpForm, url, command, parameter);
                MoveHelpWindow();
            }
            else
                ShowHelpStarter();
        }

        public static void ShowHelpTopic(string topicPath)
        {
            ShowHelp(Utils.GetHelpFilePath(), HelpNavigator.Topic, topicPath);
        }

        /// <summary>
        /// Does nothing when no help window is found or the saved rectangle is all zeros, which
        /// leaves the window where Help placed it.
        /// </summary>
        private static void MoveHelpWindow()
        {
            var hWnd = Win32Utils.FindHelpWindow();
            if (hWnd != IntPtr.Zero && Settings.Default.HelpWindowRect != new Rectangle(0, 0, 0, 0))
            {
                var tmpRect = Settings.Default.HelpWindowRect;
                Win32Utils.MoveWindow(hWnd, tmpRect.X, tmpRect.Y, tmpRect.Width, tmpRect.Height, true);
            }
        }

        public static void ShowHelpStarter()
        {
            if (!_showHelp) return;
            // Any exception from starting the timer, opening the file or showing the message is
            // swallowed.
            try
            {
                GetTimer().Start();
                _showHelp = false;
                // Replaces the executable name in the lower-cased path with the lite help file
                // name; if the path lacks "ftm.exe" it stays an .exe path, and the EndsWith check
                // sends it to the message instead.
                var filePath = Application.ExecutablePath.ToLower().Replace("ftm.exe", GlobalStrings.HelpFilenameLite);
                if (File.Exists(filePath) && !filePath.EndsWith(".exe"))
                    System.Diagnostics.Process.Start(filePath);
                else
                    MessageBox.Show(string.Format(GlobalStrings.HelpNotAvailable, GlobalStrings.HelpFilenameLite),
                                    GlobalStrings.ProductName);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Keyed by runtime type, so all instances of one control class share a keyword, and a
        /// later call replaces the earlier one.
        /// </summary>
        public static void SetHelpKeyword(Control ctl, string keyword)
        {
            var type = ctl.GetType();

            if (!_helpKeywords.ContainsKey(type))
            {
                _helpKeywords.Add(type, keyword);
            }
            else _helpKeywords[type] = keyword;
        }

        /// <summary>
        /// Leaves e.Handled false when the sender is not a Control or its type has no keyword, so
        /// the event stays open to other handlers.
        /// </summary>
        public static void HandleHelpRequested(object sender, HelpEventArgs e)
        {
            var ctl = sender as Control;
            string keyword = null;

            if (ctl != null && _helpKeywords.TryGetValue(ctl.GetType(), out keyword))
            {
                ShowHelp(Utils.GetHelpFilePath(), HelpNavigator.Topic, keyword);
                e.Handled = true;
            }
        }
    }
}
