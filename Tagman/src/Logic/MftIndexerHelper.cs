/*
 * Lists .mp3 files on a drive by running the external MftIndexReader.exe with no window and
 * reading the paths it writes to a temporary text file under the local app data folder. Arguments
 * have the form D=drive, F=output file, an optional P=path, and E=.mp3. Exit code zero returns the
 * lines of the output file. Any other code throws, using the output file's text as the message
 * when that text is present.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;

namespace Tagman.Logic
{
    public class MftIndexerHelper
    {
        public static List<string> GetFilesFromMft(string drive, string path)
        {
            var filesList = new List<string>();

            if (string.IsNullOrEmpty(drive)) throw new ArgumentNullException(nameof(drive));

            var outPath = Path.Combine(AbSettings.G.GetLocalAppDataPath(), "MftTempOutput.txt");

            // Removing a leftover output first stops results from an earlier run being read as
            // this run's.
            if (File.Exists(outPath)) File.Delete(outPath);

            var arguments = new[] { $@"D={drive}", $@"F={outPath}", "E=.mp3" };
            if (!string.IsNullOrEmpty(path))
                arguments = new[] { $@"D={drive}", $@"F={outPath}", $@"P={path}", "E=.mp3" };

            // Falls back to the bare file name, resolved against the working directory, when the
            // entry assembly or its location is unavailable.
            var exe = "MftIndexReader.exe";
            if (Assembly.GetEntryAssembly() != null && !string.IsNullOrEmpty(Assembly.GetEntryAssembly().Location))
            {
                var dir = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
                if (!string.IsNullOrEmpty(dir))
                {
                    exe = Path.Combine(dir, "MftIndexReader.exe");
                }
            }

            if (!File.Exists(exe))
            {
                throw new FileNotFoundException("MftIndexer does not exist");
            }

            var mftIndexerProcess = Process.Start(new ProcessStartInfo(exe, arguments)
            {
                WindowStyle = ProcessWindowStyle.Hidden,
                CreateNoWindow = true
            });

            // Stays -1 when Process.Start returns null, which sends control to the error branch.
            var exitCode = -1;

            if (mftIndexerProcess != null)
            {
                // Waits up to 600000 ms (10 minutes). A process still running then is killed, so
                // its exit code takes the error path.
                if (!mftIndexerProcess.WaitForExit(600000))
                {
                    mftIndexerProcess.Kill();
                    mftIndexerProcess.WaitForExit();
                }

                exitCode = mftIndexerProcess.ExitCode;

                mftIndexerProcess.Close();
            }

            if (exitCode == 0)
            {
                string[] searchResult = null;
                if (File.Exists(outPath))
                {
                    searchResult = File.ReadAllLines(outPath, Encoding.UTF8);
                    // The output file is deleted after reading, so every call starts without a
                    // previous result file.
                    File.Delete(outPath);
                }
                // Lines are kept only when there are at least two; output with a single line gives
                // an empty list.
                if (searchResult != null && searchResult.Length > 1)
                {
                    filesList.AddRange(searchResult);
                }
            }
            else
            {
                string searchResult = null;
                if (File.Exists(outPath))
                {
                    searchResult = File.ReadAllText(outPath, Encoding.UTF8);
                    File.Delete(outPath);
                }
                if (!string.IsNullOrEmpty(searchResult))
                {
                    // The text the tool wrote to the output file becomes the exception message;
                    // without it a generic message is used.
                    throw new Exception(searchResult);
                }
                throw new Exception("Error occured using MftIndexer");
            }
            return filesList;
        }
    }
}
