// Stand-in for the maker's SELLAZAApplicationUpdater.exe, which OnlineUpdate.CopyUpdateFilesToDestination
// starts from the program folder (ProgramPath + "SELLAZAApplicationUpdater.exe") after the update
// files were downloaded:
//   SELLAZAApplicationUpdater.exe -a <app> -p <processname> -s <source> -d <destination>
//                                 -v <version> -l <url> -g <guid> [-t <seconds>]
// It waits until the program has exited, then copies every file of <source> (recursively, keeping
// subfolders) into <destination>, overwriting. -v, -l and -g are accepted and only logged; a value
// may be missing (the caller writes "-v  -l" for an unset version). -t sets the wait limit
// (default 60 s); when the program is still running then, nothing is copied (exit code 3).
//
// Waiting under Mono: the program's own ProcessName is its assembly name ("ZaldaNix"), which is
// what the caller passes with -p, but other processes see a Mono program as "mono-sgen". So
// besides Process.GetProcessesByName(<processname>) it also looks through /proc for a Mono process
// whose program argument is <processname>.exe or <app>.
//
// Progress goes to standard output and to <temp>/SELLAZAApplicationUpdater.log.
// Exit codes: 0 copied, 2 bad arguments, 3 program still running, 4 source missing, 5 copy failed.

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;

namespace SELLAZAApplicationUpdater
{
    internal static class Program
    {
        private static readonly string[] Switches = { "-a", "-p", "-s", "-d", "-v", "-l", "-g", "-t" };
        private static StreamWriter log;

        private static int Main(string[] args)
        {
            try
            {
                log = new StreamWriter(Path.Combine(Path.GetTempPath(), "SELLAZAApplicationUpdater.log"), true, Encoding.UTF8);
                log.AutoFlush = true;
            }
            catch (Exception)
            {
                log = null;
            }

            try
            {
                return Run(args);
            }
            catch (Exception e)
            {
                Log("error: " + e);
                return 5;
            }
        }

        private static int Run(string[] args)
        {
            Log("started: " + string.Join(" ", args));

            Dictionary<string, string> options = Parse(args);
            string app = Option(options, "-a");
            string processName = Option(options, "-p");
            string source = Option(options, "-s");
            string destination = Option(options, "-d");
            int seconds;
            if (!int.TryParse(Option(options, "-t"), out seconds) || seconds < 0)
            {
                seconds = 60;
            }

            if (source.Length == 0 || destination.Length == 0 || (processName.Length == 0 && app.Length == 0))
            {
                Log("usage: SELLAZAApplicationUpdater.exe -a <app> -p <processname> -s <source> -d <destination> [-v <version>] [-l <url>] [-g <guid>] [-t <seconds>]");
                return 2;
            }

            Log(string.Format("app {0}, process {1}, version {2}, url {3}, guid {4}",
                app, processName, Option(options, "-v"), Option(options, "-l"), Option(options, "-g")));

            // Wait for the program to exit.
            Stopwatch watch = Stopwatch.StartNew();
            while (IsRunning(processName, app))
            {
                if (watch.Elapsed.TotalSeconds >= seconds)
                {
                    Log("still running after " + seconds + " s: " + processName + "; nothing copied");
                    return 3;
                }
                Thread.Sleep(250);
            }
            Log("program not running (waited " + watch.ElapsedMilliseconds + " ms)");

            source = Path.GetFullPath(source).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            destination = Path.GetFullPath(destination);
            if (!Directory.Exists(source))
            {
                Log("source folder missing: " + source);
                return 4;
            }

            int count = 0;
            foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
            {
                string relative = file.Substring(source.Length + 1);
                string target = Path.Combine(destination, relative);
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                Copy(file, target);
                Log("copied " + relative + " -> " + target);
                count++;
            }
            Log("done: " + count + " file(s) copied from " + source + " to " + destination);
            return 0;
        }

        // "-x value" pairs; a switch directly followed by another switch (or by nothing) has an
        // empty value. Quotes left around a value are removed.
        private static Dictionary<string, string> Parse(string[] args)
        {
            Dictionary<string, string> options = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            for (int i = 0; i < args.Length; i++)
            {
                string name = args[i];
                if (Array.IndexOf(Switches, name.ToLowerInvariant()) < 0)
                {
                    Log("ignored argument: " + name);
                    continue;
                }
                string value = string.Empty;
                if (i + 1 < args.Length && Array.IndexOf(Switches, args[i + 1].ToLowerInvariant()) < 0)
                {
                    value = args[++i].Trim('"');
                }
                options[name] = value;
            }
            return options;
        }

        private static string Option(Dictionary<string, string> options, string name)
        {
            string value;
            return options.TryGetValue(name, out value) ? value : string.Empty;
        }

        private static bool IsRunning(string processName, string app)
        {
            int self = Process.GetCurrentProcess().Id;

            if (processName.Length > 0 && !IsRuntimeName(processName))
            {
                foreach (Process process in Process.GetProcessesByName(processName))
                {
                    if (process.Id != self)
                    {
                        return true;
                    }
                }
            }

            if (Directory.Exists("/proc"))
            {
                foreach (string folder in Directory.GetDirectories("/proc"))
                {
                    int pid;
                    if (!int.TryParse(Path.GetFileName(folder), out pid) || pid == self)
                    {
                        continue;
                    }
                    string program = MonoProgram(folder);
                    if (program != null &&
                        (string.Equals(program, processName + ".exe", StringComparison.OrdinalIgnoreCase) ||
                         (app.Length > 0 && string.Equals(program, Path.GetFileName(app), StringComparison.OrdinalIgnoreCase))))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        // The file name of the program a Mono process runs ("mono [options] /x/ZaldaNix.exe ...",
        // "mono-sgen ..."), or null for any other process.
        private static string MonoProgram(string procFolder)
        {
            string[] argv;
            try
            {
                argv = File.ReadAllText(Path.Combine(procFolder, "cmdline")).Split('\0');
            }
            catch (Exception)
            {
                return null; // gone, or not readable
            }
            if (argv.Length < 2 || !IsRuntimeName(Path.GetFileName(argv[0])))
            {
                return null;
            }
            for (int i = 1; i < argv.Length; i++)
            {
                if (argv[i].Length > 0 && !argv[i].StartsWith("-", StringComparison.Ordinal))
                {
                    return Path.GetFileName(argv[i]);
                }
            }
            return null;
        }

        private static bool IsRuntimeName(string name)
        {
            return name == "mono" || name == "mono-sgen" || name == "mono-boehm" || name == "cli";
        }

        // Overwrites; a file still locked for a moment (Windows) is tried again a few times.
        private static void Copy(string from, string to)
        {
            for (int attempt = 1; ; attempt++)
            {
                try
                {
                    File.Copy(from, to, true);
                    return;
                }
                catch (IOException)
                {
                    if (attempt >= 10)
                    {
                        throw;
                    }
                    Thread.Sleep(500);
                }
            }
        }

        private static void Log(string message)
        {
            string line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + message;
            Console.WriteLine(line);
            if (log != null)
            {
                try { log.WriteLine(line); } catch (Exception) { }
            }
        }
    }
}
