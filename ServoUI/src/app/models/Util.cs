/*
 * Sets up and removes the program's data folder under the user's APPDATA, passes version strings
 * to ServiceAPI for its database steps, and can launch an older install's uninstaller.
 */
using System;
using System.IO;

namespace ServoUI.app.models
{
    public class Util
    {
        public static string GetOutputPath()
        {
            //여기 저장한거 남겨둬야 업데이트에서 덮어쓰기나 추가 할수있음.
            string path = Environment.GetEnvironmentVariable("APPDATA");
            // Path.Combine throws ArgumentNullException if the APPDATA variable is not set.
            string folder_path = Path.Combine(path, "ISA-Pro");
            return folder_path;
        }

        public static void Install(string version)
        {
            string ver = version;
            string folder_path = GetOutputPath();

            // The folder is made before the database step, which runs whether or not the folder
            // already existed.
            if (!Directory.Exists(folder_path))
            {
                Directory.CreateDirectory(folder_path);
            }

            ServiceAPI.GetInst().EncryptDatabase(ver);
        }

        public static void UnInstall()
        {
            string folder_path = GetOutputPath();

            if (Directory.Exists(folder_path))
            {
                // true deletes the folder together with all files and subfolders in it.
                Directory.Delete(folder_path,true);
            }
        }

        public static void UninstallOldVersion()
        {
            string path = Path.Combine(Environment.GetEnvironmentVariable("ProgramFiles"), "Contoso Motion Controls");
            path = path + @"\ISA-Pro";
            // The uninstaller is started and not waited for; any failure to start it is swallowed,
            // and nothing is done when the folder is absent.
            if (Directory.Exists(path))
            {
                // process 실행
                try
                {
                    System.Diagnostics.Process Process1 = new System.Diagnostics.Process();
                    Process1.StartInfo.FileName = path + "//unins000.exe";
                    Process1.Start();
                }
                catch
                {
                }
            }
        }

        public static bool CheckDBFileExist(string version)
        {
            bool version_exist = false;

            version_exist = ServiceAPI.GetInst().VerifyDatabaseFiles(version);


            return version_exist;
        }
    }
}
