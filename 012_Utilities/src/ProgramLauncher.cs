/*
 * Starts external programs with shell execution off, either without waiting or waiting for them to
 * exit and capturing standard output. The waiting methods read standard output in the background,
 * poll once a second until the program exits or the time limit runs out, then kill the program and
 * throw on timeout. Otherwise they return the captured text and can also pass it to a StringSender
 * callback. The shorter overloads supply a 60-second limit.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

namespace Utilities
{
    //utility class used to execute other programs
    public static class ProgramLauncher
    {
        /// <summary>
        /// Passes an empty argument string and returns as soon as the process has started.
        /// </summary>
        public static void LaunchApplicationNoWait(string ProgramToRun)
        {
            LaunchApplicationNoWait(ProgramToRun, "");
        }

        public static void LaunchApplicationNoWait(string ProgramToRun, string args)
        {
            ProcessStartInfo ProgramFile = new ProcessStartInfo();
            ProgramFile.FileName = ProgramToRun;
            ProgramFile.Arguments = args;
            ProgramFile.CreateNoWindow = true;
            // With shell execution off, FileName is started directly as an executable rather than
            // opened through the shell.
            ProgramFile.UseShellExecute = false;
            Process ProgramProcess = Process.Start(ProgramFile);
        }

        /// <summary>
        /// Sets no arguments and hides the window, then returns everything the program wrote to
        /// standard output.
        /// </summary>
        public static string LaunchApplication(string ProgramToRun, bool RedirectOutput, StringSender Output, int maxSecondsToWait) 
        {
            ProcessStartInfo ProgramFile = new ProcessStartInfo();
            ProgramFile.FileName = ProgramToRun;
            ProgramFile.CreateNoWindow = true;
            ProgramFile.RedirectStandardOutput = true;
            ProgramFile.UseShellExecute = false;
            Process ProgramProcess = Process.Start(ProgramFile);
            // Starting the read before the wait loop drains the pipe, so a child that writes more
            // than the pipe buffer holds is not blocked from exiting.
            Task<string> readTask = ProgramProcess.StandardOutput.ReadToEndAsync();
            int iWait = 0;
            // Each pass sleeps one second and adds one to iWait. With a limit of 5, the loop ends
            // after at most five sleeps, or sooner once HasExited is true.
            while (iWait < maxSecondsToWait && !ProgramProcess.HasExited)
            {
                Thread.Sleep(1000);
                iWait++;
            }
            // With a limit of 0 the loop never runs, so iWait equals the limit and this branch
            // kills the program and throws at once.
            if (iWait == maxSecondsToWait) {
                ProgramProcess.Kill();
                throw new Exception(ProgramToRun + " failed to exit in " + maxSecondsToWait + " seconds"); 
            }
            string retVal = "";
            System.IO.StreamReader sr = ProgramProcess.StandardOutput;
            // Output is read during the wait, as one string, and the read completes only once
            // the stream closes.
            retVal = readTask.Result;

            // The callback gets the same string that is returned, and only when RedirectOutput is
            // true.
            if (RedirectOutput == true && Output != null)
            {
                Output(retVal);
            }
            return retVal;
        }


        public static string LaunchApplication(string ProgramToRun, bool RedirectOutput, StringSender Output)
        {
            // Uses a fixed 60-second limit.
            return LaunchApplication(ProgramToRun, RedirectOutput, Output, 60); 
        }


        //launch an application possibly redirecting its output, output is passed to the delegate provided
        public static string LaunchApplication(string ProgramToRun, string arguments, bool RedirectOutput, StringSender Output, int maxSecondsToWait)
        {
            ProcessStartInfo ProgramFile = new ProcessStartInfo();
            ProgramFile.FileName = ProgramToRun;
            ProgramFile.Arguments = arguments;
            // Unlike the overload without arguments, this one does not suppress the console
            // window.
            ProgramFile.CreateNoWindow = false;
            ProgramFile.RedirectStandardOutput = true;
            ProgramFile.UseShellExecute = false;
            Process ProgramProcess = Process.Start(ProgramFile);
            Task<string> readTask = ProgramProcess.StandardOutput.ReadToEndAsync();
            int iWait = 0;
            while(iWait < maxSecondsToWait && !ProgramProcess.HasExited)
            {
                Thread.Sleep(1000);
                iWait++;
            }
            if (iWait == maxSecondsToWait)
            {
                ProgramProcess.Kill();
                throw new Exception(ProgramToRun+" failed to exit in "+ maxSecondsToWait+" seconds");
            }            
            string retVal = "";
            System.IO.StreamReader sr = ProgramProcess.StandardOutput;
            // Result blocks until the output stream closes, and then holds all of the text.
            retVal = readTask.Result;
            
            if (RedirectOutput == true && Output != null)
            {
                Output(retVal);
            }
            return retVal;
        }


        public static string LaunchApplication(string ProgramToRun, string arguments, bool RedirectOutput, StringSender Output)
        {
            // Uses a fixed 60-second limit.
            return LaunchApplication(ProgramToRun, arguments, RedirectOutput, Output, 60);
        }

    }
}
