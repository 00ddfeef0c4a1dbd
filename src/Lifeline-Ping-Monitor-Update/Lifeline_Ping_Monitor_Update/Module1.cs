/*
 * Applies an update package in place. It stops the running monitor application and uninstalls the
 * monitor service if present. It then unzips the named package from the update cache into the
 * application's own directory. The command line supplies the package name and the mode: in service
 * mode the service is reinstalled and started, otherwise the desktop application is relaunched.
 * Each step has its own try block that prints the error and moves on, so one failed step never
 * stops the later ones.
 */
namespace Lifeline_Ping_Monitor_Update
{
    using System;
    using System.Diagnostics;
    using System.Threading;
    using ICSharpCode.SharpZipLib.Zip;
    using Microsoft.VisualBasic;
    using Microsoft.VisualBasic.CompilerServices;


    [StandardModule]
    internal sealed class Module1
    {

        /// <summary>
        /// Index 0 holds the updater's own path, so Args[1] is the package name and Args[2] the
        /// mode.
        /// </summary>
        private static string[] Args = Environment.GetCommandLineArgs();

        public static System.Threading.Thread oOutputThread;

        [STAThread]
        public static void Main()
        {
            try
            {
                // Matched against Process.ProcessName, which carries no .exe extension.
                string strProcessToKill = "Lifeline Ping Monitor";
                killProcess(ref strProcessToKill);
            }
            catch (Exception exception)
            {
                // Each handler records the error in the VB Err object, prints its message and
                // clears it, so execution continues with the next step.
                ProjectData.SetProjectError(exception);
                Console.WriteLine(Information.Err().GetException().Message);
                ProjectData.ClearProjectError();
            }

            try
            {
                // The service is uninstalled before extraction and, in service mode, reinstalled
                // afterwards from the newly extracted executable.
                if (IsServiceInstalled("Lifeline Ping Monitor Service"))
                {
                    Process process1 = new Process();
                    process1.StartInfo.FileName = (Environment.GetEnvironmentVariable("SystemRoot") + @"\Microsoft.NET\Framework\v2.0.50727\InstallUtil.exe");
                    // The /u switch makes InstallUtil uninstall; the quotes keep the path with its
                    // spaces as one argument.
                    process1.StartInfo.Arguments = ("\"" + AppDomain.CurrentDomain.BaseDirectory + "Lifeline Ping Monitor Service.exe\" /u");
                    process1.StartInfo.UseShellExecute = false;
                    process1.StartInfo.CreateNoWindow = true;
                    process1.StartInfo.RedirectStandardInput = false;
                    process1.StartInfo.RedirectStandardOutput = true;
                    process1.Start();
                    // Reading the redirected output to its end before waiting keeps the child from
                    // blocking on a full pipe; the text itself is discarded.
                    process1.StandardOutput.ReadToEnd();
                    process1.WaitForExit();
                }
            }
            catch (Exception exception)
            {
                ProjectData.SetProjectError(exception);
                Console.WriteLine(Information.Err().GetException().Message);
                ProjectData.ClearProjectError();
            }
            string strExtractTargetDirectory = AppDomain.CurrentDomain.BaseDirectory;
            FastZip fastZip = new FastZip();
            try
            {
                // For package name "pkg" this opens "<base>update cache/pkg.zip" and extracts it
                // into the base directory.
                fastZip.ExtractZip((AppDomain.CurrentDomain.BaseDirectory + ("update cache/" + Args[1])) + ".zip", strExtractTargetDirectory, "");
            }
            catch (Exception exception)
            {
                ProjectData.SetProjectError(exception);
                Console.WriteLine(Information.Err().GetException().Message);
                ProjectData.ClearProjectError();
            }

            // Case-sensitive comparison: only the exact string "service" reinstalls the service;
            // any other mode relaunches the desktop application.
            if ((Operators.CompareString(Args[2], "service", false) == 0))
            {
                InstallService();
            }
            else
            {
                try
                {
                    Process process1 = new Process();
                    process1.StartInfo.FileName = (AppDomain.CurrentDomain.BaseDirectory + "Lifeline Ping Monitor.exe");
                    process1.StartInfo.UseShellExecute = true;
                    process1.StartInfo.CreateNoWindow = false;
                    process1.StartInfo.RedirectStandardInput = false;
                    process1.StartInfo.RedirectStandardOutput = false;
                    // Started through the shell in its own window; the updater does not wait for
                    // it.
                    process1.Start();
                }
                catch (Exception exception)
                {
                    ProjectData.SetProjectError(exception);
                    Console.WriteLine(Information.Err().GetException().Message);
                    ProjectData.ClearProjectError();
                }
            }

            // Ends the updater at once by killing its own process instead of returning from Main.
            Process.GetCurrentProcess().Kill();
        }

        /// <summary>
        /// Kills every running process whose name matches exactly and waits for each to exit. The
        /// ref parameter is never changed. An exception from Kill propagates to the caller and
        /// leaves later matches running.
        /// </summary>
        public static void killProcess(ref string strProcessToKill)
        {
            Process[] processArray = Process.GetProcesses();
            int lastIndex = processArray.GetUpperBound(0);
            int index = 0;

            while (index <= lastIndex)
            {
                if ((Operators.CompareString(processArray[index].ProcessName, strProcessToKill, false) == 0))
                {
                    processArray[index].Kill();
                    // Waiting ensures the process has really exited, so its files are released
                    // before extraction.
                    processArray[index].WaitForExit();
                }
                checked { ++index; }
            }
        }

        /// <summary>
        /// Registers the extracted service executable with InstallUtil, then starts it with net
        /// start; the start is still attempted if installation failed.
        /// </summary>
        private static void InstallService()
        {
            try
            {
                Process process1 = new Process();


                process1.StartInfo.FileName = (Environment.GetEnvironmentVariable("SystemRoot") + @"\Microsoft.NET\Framework\v2.0.50727\InstallUtil.exe");
                process1.StartInfo.Arguments = ("\"" + AppDomain.CurrentDomain.BaseDirectory + "Lifeline Ping Monitor Service.exe\"");
                process1.StartInfo.UseShellExecute = false;
                process1.StartInfo.CreateNoWindow = true;
                process1.StartInfo.RedirectStandardInput = false;
                process1.StartInfo.RedirectStandardOutput = true;
                process1.Start();
                process1.StandardOutput.ReadToEnd();
                process1.WaitForExit();
            }
            catch (Exception exception)
            {
                ProjectData.SetProjectError(exception);
                Console.WriteLine(Information.Err().GetException().Message);
                ProjectData.ClearProjectError();
            }
            try
            {
                Process process2 = new Process();
                process2.StartInfo.FileName = "net";
                process2.StartInfo.Arguments = "start \"Lifeline Ping Monitor Service\"";
                process2.StartInfo.UseShellExecute = false;
                process2.StartInfo.CreateNoWindow = true;
                process2.StartInfo.RedirectStandardInput = false;
                process2.StartInfo.RedirectStandardOutput = true;
                process2.Start();
                process2.WaitForExit();
            }
            catch (Exception exception)
            {
                ProjectData.SetProjectError(exception);
                // Unlike the other handlers, a failure here is cleared without printing anything.
                ProjectData.ClearProjectError();
            }
        }

        public static bool IsServiceInstalled(string ServiceName)
        {
            bool ret_val;
            try
            {
                // Reading DisplayName forces a lookup in the service control manager, which throws
                // when the name cannot be resolved.
                _ = new System.ServiceProcess.ServiceController(ServiceName).DisplayName;
                ret_val = true;
            }
            catch (Exception exception)
            {
                ProjectData.SetProjectError(exception);
                // Only VB error number 5 yields false; any other exception still reports the
                // service as installed.
                if ((Information.Err().Number == 5))
                {
                    ret_val = false;
                }
                else
                {
                    ret_val = true;
                }
                ProjectData.ClearProjectError();
            }
            return ret_val;
        }
    }
}
