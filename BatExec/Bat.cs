/*
 * Writes a batch script into the sms_excel folder under Program Files once the install commits,
 * then runs it and waits for it to exit. The script moves into the .NET Framework v2.0.50727
 * folder beside the System folder, uses caspol to grant FullTrust to everything under sms_excel as
 * a group named ExcelAddin, then deletes itself and BatExec.InstallState. Any failure is only
 * shown in a message box and is not rethrown.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Configuration.Install;
using System.Windows.Forms;
using System.ComponentModel;
using System.Threading;
namespace BatExec
{
    /// <summary>
    /// RunInstaller(true) lets installer tools find and run this class.
    /// </summary>
    [RunInstaller(true)]
    public class Bat : Installer
    {
        private System.ComponentModel.IContainer components;
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        #endregion

        public Bat()
        {
            InitializeComponent();
        }
        public override void Commit(System.Collections.IDictionary savedState)
        {
            base.Commit(savedState);
            Process p = null;
            try
            {
                string programFilesFolder;
                programFilesFolder = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);


                // FileMode.Create empties any existing script, so the seek to the end below stays
                // at 0; a missing sms_excel folder throws here and lands in the catch.
                FileStream fileStream = new FileStream(programFilesFolder + @"\sms_excel\excel.bat", FileMode.Create, FileAccess.Write);
                string systemFolder;
                systemFolder = Environment.GetFolderPath(Environment.SpecialFolder.System);
                StreamWriter sw = new StreamWriter(fileStream);
                sw.BaseStream.Seek(0, SeekOrigin.End);
                // cmd's cd does not switch drives, so the drive letter of the System folder, e.g.
                // "C:", is selected first.
                sw.WriteLine(systemFolder.Substring(0, 1) + ":");
                sw.WriteLine(@"cd\");
                // C:\Windows\System32 is cut at its last backslash, giving
                // C:\Windows\Microsoft.NET\Framework\v2.0.50727.
                sw.WriteLine(@"cd " + systemFolder.Substring(0, systemFolder.LastIndexOf(@"\")) + @"\Microsoft.NET\Framework\v2.0.50727");

                // -q skips confirmation; the wildcard URL matches everything in the add-in folder sms_excel.
                sw.WriteLine("caspol.exe -q -u -ag All_Code -url  " + "\"" + programFilesFolder + @"\sms_excel\*" + "\""+ " FullTrust -n " + "\"" + "ExcelAddin" + "\"" + " -d " + "\"" + "" + "\"");
                sw.WriteLine(@"cd\");
                sw.WriteLine(@"cd " + programFilesFolder + @"\sms_excel");
                // The script removes itself and the installer's saved state from the add-in
                // folder.
                sw.WriteLine("del excel.bat");
                sw.WriteLine("del BatExec.InstallState");
                sw.Flush();
                sw.Close();

                Thread.Sleep(100);
                string addinFolder;
                //create the add-in folder path
                addinFolder = programFilesFolder + @"\sms_excel";
                p = new Process();
                // The working directory lets the relative "excel.bat" resolve.
                p.StartInfo.WorkingDirectory = addinFolder;
                p.StartInfo.FileName = "excel.bat";
                p.StartInfo.Arguments = string.Format("C-Sharp Console application");
                p.StartInfo.CreateNoWindow = false;
                p.Start();
                // Blocks Commit until the script finishes, so the restart prompt follows it.
                p.WaitForExit();
                MessageBox.Show("Complete installation requires system restart." + Environment.NewLine + "Please restart your system.");
            }
            catch (Exception e)
            {

                MessageBox.Show("Exception Occurred :" + e.Message + " " + e.StackTrace.ToString());

            }

        }
    }
}
