/*
 * Decides at startup whether to run install or uninstall from a single command-line argument, or
 * to open the main window. Another running copy stops it at once. The window opens only after the
 * .NET 4 registry checks and the database file check pass. Two private helpers read the registry.
 * A third maps a release number to a version label.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using ServoUI.app.models;
using ServoUI.app.views;
using Microsoft.Win32;
using System.Diagnostics;
using System.Reflection;

namespace ServoUI
{
    static class Program
    {
        /// <summary>
        /// 應用程式的主要進入點。
        /// </summary>
        [STAThread]
        static void Main()
        {
            // The list includes this process, so a count above one means another process with the
            // same name is already running, and this one exits without any message.
            if (Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName).Length > 1)
                return;

            // This dotted version string is passed to both the install step and the file check.
            String CurVer = Assembly.GetExecutingAssembly().GetName().Version.ToString();

            // Get All Arguments and Compare
            String[] Commands = Environment.GetCommandLineArgs();

            // Index 0 holds the program path, so a count of 2 means exactly one user argument,
            // such as "ServoUI.exe install". Zero or several arguments go to the UI branch.
            if (2 == Commands.Count())
            {
                String CMD = Commands[1];
                switch (CMD)
                {
                    // Only all-upper or all-lower spellings match. "Install" or any other word
                    // matches no case, so the program ends without opening a window.
                    case "INSTALL":
                    case "install":
                         Util.Install(CurVer);
                        break;
                    case "UNINSTALL":
                    case "uninstall":
                        Util.UnInstall();
                        break;
                }
            }
            else 
            {
                // check .NET framework
                if (false == Get40FromRegidtry())
                {
                    // The UI starts if either check succeeds. The 4.5+ lookup runs only when the
                    // "v4.0" subkey is absent.
                    if (false == Get45PlusFromRegistry())
                    {
                        String msg = " You must install Microsoft.NET Framework 4 before using this tool.";
                        msg += "\n Please visit the website https://www.microsoft.com/zh-tw/download/details.aspx?id=17718";

                        MessageBox.Show(msg);
                        return;
                    }
                }

                // check folder and db file
                if (false == Util.CheckDBFileExist(CurVer))
                {
                    MessageBox.Show("Some files are missing. Please reinstall LORVEZA Servo Studio.");
                    return;
                }

                // WinForms requires these calls before the first window is created, so they must
                // stay ahead of the MainWindow constructor.
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                MainWindow frm_Main = new MainWindow();
                PageManager pageManager = new PageManager(frm_Main);
                Application.Run(frm_Main);
            }
        }

        /// <summary>
        /// Opens the NDP key in the default registry view and returns true only when a subkey named
        /// exactly "v4.0" exists.
        /// </summary>
        private static Boolean Get40FromRegidtry()
        {
            RegistryKey ndpKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\NET Framework Setup\\NDP");

            string[] subkeyNames = ndpKey.GetSubKeyNames();

            if (!subkeyNames.Contains("v4.0"))
            {
                return false; 
            }
            return true;
        }
        private static Boolean Get45PlusFromRegistry()
        {
            const string subkey = @"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full\";

            // Forces the 32-bit registry view, so the lookup reads the same key whatever the
            // process bitness.
            using (RegistryKey ndpKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).OpenSubKey(subkey))
            {
                // Returns true whenever a Release value exists, whatever its number.
                if (ndpKey != null && ndpKey.GetValue("Release") != null)
                {
                    int releaseKey = (int)ndpKey.GetValue("Release");

                    string Version = ".NET Framework Version:";

                    // Thresholds run from highest to lowest, so the first match wins. For example,
                    // 394802 fails each test above and then meets ">= 394802", giving "4.6.2".
                    if (releaseKey > 461814 ) Version += "4.7.2 or later";
                    else if (releaseKey >= 461808) Version += "4.7.2";
                    else if (releaseKey >= 461308) Version += "4.7.1";
                    else if (releaseKey >= 460798) Version += "4.7";
                    else if (releaseKey >= 394802) Version += "4.6.2";
                    else if (releaseKey >= 394254) Version += "4.6.1";
                    else if (releaseKey >= 393295) Version += "4.6";
                    else if (releaseKey >= 379893) Version += "4.5.2";
                    else if (releaseKey >= 378675) Version += "4.5.1";
                    else if (releaseKey >= 378389) Version += "4.5";
                    else Version += "No 4.5 or later version detected";

                    return true;
                }
                else
                {
                    // Package not installed...
                    return false;
                }
            }
        }

        // Checking the version using >= enables forward compatibility.
        private static string CheckFor45PlusVersion(int releaseKey)
        {
            // This uses the same descending ladder, but returns the label directly. For example,
            // 378389 yields "4.5", and anything lower reaches the final fallback string.
            if (releaseKey > 461814) return "4.7.2 or later";
            else if (releaseKey >= 461808) return "4.7.2";
            else if (releaseKey >= 461308) return "4.7.1";
            else if (releaseKey >= 460798) return "4.7";
            else if (releaseKey >= 394802) return "4.6.2";
            else if (releaseKey >= 394254) return "4.6.1";
            else if (releaseKey >= 393295) return "4.6";
            else if (releaseKey >= 379893) return "4.5.2";
            else if (releaseKey >= 378675) return "4.5.1";
            else if (releaseKey >= 378389) return "4.5";

            // This code should never execute. A non-null release key should mean
            // that 4.5 or later is installed.
            return "No 4.5 or later version detected";
        }
    }
}
