// Stand-in for dramevik_netfilter.exe, the kill switch / redirector program that is not in this
// repository. It filters and redirects no traffic: it keeps the allowed-app list it is given and
// answers the line commands the service host and the desktop app send it, until it is killed. A
// second instance for the same pipe exits, as a second server of a one-instance pipe fails on Windows.
//   <appList> -IfIdx=N killswitch nomonitor   serves the kill switch pipe
//   <appList> redirect                        serves the redirector pipe
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using ZenraVel.Shared;

namespace NetFilter
{
    internal static class Program
    {
        private static readonly List<string> Apps = new List<string>();
        private static bool _active = true;

        private static void Main(string[] args)
        {
            int mode = Array.FindIndex(args, a => a.StartsWith("-IfIdx=") || a == "killswitch" || a == "redirect");
            SetList(string.Join(" ", mode < 0 ? args : args.Take(mode)));
            string pipeName = args.Contains("redirect") ? PipeCommand.RedirPipeServer : PipeCommand.KillswitchProcessPipeServer;
            if (IsServed(pipeName))
            {
                Console.Error.WriteLine(pipeName + " is already served by another instance.");
                return;
            }
            while (true)
            {
                using (var server = new NamedPipeServerStream(pipeName, PipeDirection.InOut, 1, PipeTransmissionMode.Byte))
                {
                    server.WaitForConnection();
                    var reader = new StreamReader(server);
                    var writer = new StreamWriter(server) { AutoFlush = true };
                    try
                    {
                        string line;
                        while ((line = reader.ReadLine()) != null)
                        {
                            writer.WriteLine(Handle(line));
                        }
                    }
                    catch (IOException)
                    {
                    }
                }
            }
        }

        private static bool IsServed(string pipeName)
        {
            try
            {
                using (var client = new NamedPipeClientStream(".", pipeName, PipeDirection.InOut))
                {
                    client.Connect(200);
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static string Handle(string line)
        {
            int colon = line.IndexOf(':');
            string command = (colon < 0 ? line : line.Substring(0, colon)).Trim();
            string param = colon < 0 ? string.Empty : line.Substring(colon + 1).Trim();
            switch (command)
            {
                case "activate":
                    SetList(param);
                    _active = true;
                    break;
                case "deactivate":
                    _active = false;
                    break;
                case "add_app":
                    if (!Apps.Contains(param, StringComparer.OrdinalIgnoreCase))
                    {
                        Apps.Add(param);
                    }
                    break;
                case "remove_app":
                    Apps.RemoveAll(a => a.Equals(param, StringComparison.OrdinalIgnoreCase));
                    break;
                case "status":
                    break;
                default:
                    return "ERROR unknown command: " + command;
            }
            return $"{PipeCommand.OK} {(_active ? "active" : "inactive")} {string.Join(",", Apps)}";
        }

        private static void SetList(string list)
        {
            Apps.Clear();
            Apps.AddRange(list.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(a => a.Trim()));
        }
    }
}
