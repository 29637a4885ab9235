/*
 * Run, KillswitchProcessExists and Stop share one static process handle, so only the child started
 * by Run is detected or killed, and Stop clears the handle so Run can launch again.
 * StartKillswitch, Activate and Deactivate each open a fresh pipe connection per call, send one
 * message and close it. The service methods drive the installed kill switch Windows service
 * through ServiceController, and StartKillSwitchServiceHost stops a running instance before
 * starting it. The static logger must be assigned before any method that logs, since Logg
 * dereferences it.
 */
using System;
using System.Linq;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.ServiceProcess;
using System.Threading.Tasks;
using ZenraVel.Shared;
using NLog;

namespace ZenraVel.Lib
{
    /// <summary>
    /// Controls the kill switch in three ways: a child process, a pipe server reached through
    /// NorvoLixServicePipe, and line-based named pipe messages. All state is static, so there is
    /// one instance per process.
    /// </summary>
    public class KillSwitchManager
    {
        public static event EventHandler<string> OnActivate;

        public static NLog.Logger logger;

        static KillSwitchManager()
        {
 
        }


        private static void Logg(string message)
        {
            logger.Info("[KILLSWITCH_MANAGER] " + message);
        }

        public static void LogK(string message)
        {
        }

        /// <summary>
        /// Handle of the child started by Run; it is null before the first Run and after Stop.
        /// </summary>
        private static Process _killSwitchProcess;

        public static bool Run(string appList, int IfIdx)
        {
            // Returns true without starting anything while the child from a previous Run is still
            // listed.
            if (KillswitchProcessExists())
            {
                Logg("Kill Switch process already running.");
                return true; // Already running
            }

            // With appList "a.exe b.exe" and IfIdx 12 this yields "a.exe b.exe -IfIdx=12
            // killswitch nomonitor". appList is inserted as is, so its own spacing and quoting
            // carry through.
            string cmd = $"{appList} -IfIdx={IfIdx} killswitch nomonitor";
            Logg("Killswitch process command: " + cmd);

            _killSwitchProcess = ProcessHelpers.StartChildProcess(Consts.NorvoLixNetFilterFileName, cmd, logger);

            // A null handle from the helper means the launch failed, and _killSwitchProcess is
            // left null so the next Run tries again.
            if (_killSwitchProcess == null)
            {
                Logg("Failed to start Kill Switch process.");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Sends StartKillSwitch with the interface index and succeeds only on a "Response:OK" reply.
        /// The reply wait is capped at 5 s. The finally block closes the connection and adds a 1 s
        /// delay before any result is returned.
        /// </summary>
        public static async Task<bool> StartKillswitch(string appList, int IfIdx)
        {
            Logg("Sending StartKillswitch command.");
            var pipeConnector = new NorvoLixServicePipe();

            if (!await pipeConnector.ConnectToServiceAsync(
       "ZenraVelPipe_Killswitch", false))
            {
                Logg("Failed to connect to killswitch pipe server.");
                return false;
            }

            var timeout = 3;
            while (timeout > 0)
            {
                try
                {
                    Logg("Sending StartKillswitch command writing message.");
                    // The request carries the interface index as text, so IfIdx 12 becomes the
                    // argument "12".
                    var request = PipeProtocol.CreateRequest("StartKillSwitch", IfIdx.ToString());
                    await PipeProtocol.WriteMessageAsync(pipeConnector.writer, request).ConfigureAwait(false);
                    var readTask = PipeProtocol.ReadMessageAsync(pipeConnector.reader);
                    // Races the read against a delay of Consts.TimeoutMilliseconds. If the delay
                    // finishes first, the thrown timeout lands in the catch below and the method
                    // returns false. The read task is not cancelled.
                    if (await Task.WhenAny(readTask, Task.Delay(Consts.TimeoutMilliseconds)).ConfigureAwait(false) != readTask)
                        throw new System.ServiceProcess.TimeoutException($"Timed out waiting for response ({Consts.TimeoutMilliseconds}ms).");

                    var response = await readTask.ConfigureAwait(false);
                    PipeProtocol.ParseMessage(response, out _, out var reply);
                    return reply == PipeCommand.OK;
                }
                catch (Exception ex)
                {
                    Logg($"[CLIENT] Error sending message: {ex}");
                    return false;
                }
                finally
                {
                    pipeConnector.DisconnectFromService();
                    await Task.Delay(1000).ConfigureAwait(false);
                    timeout--;
                }
            }
            return false;
        }

        private static  void CheckStatus()
        {
             SendMessage("status");
        }

        /// <summary>
        /// Succeeds when the returned text contains "OK" anywhere. Because SendMessage turns a
        /// failure into the exception's message, that error text is matched the same way as a
        /// reply.
        /// </summary>
        public static async Task<bool> Deactivate()
        {
            var result = await SendMessage("deactivate: none");

            return result.Contains("OK");
        }

        public static bool KillswitchProcessExists()
        {

            // Lists processes by the filter executable's name without its extension, then counts
            // only the one whose Id equals the handle from Run. A copy started elsewhere gives
            // false, as does any call before Run.
            var allKillSwitchProcesses = Process.GetProcessesByName(Path.GetFileNameWithoutExtension(Consts.NorvoLixNetFilterFileName));

            if (_killSwitchProcess != null)
            {
                var process = allKillSwitchProcesses.FirstOrDefault(x => x.Id == _killSwitchProcess?.Id);
                if (process != null)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Sends text such as "activate: a.exe b.exe" on the fixed kill switch pipe and applies the
        /// same "OK" substring test as Deactivate.
        /// </summary>
        public static async Task<bool> Activate(string appList)
        {
            Logg("Activating killswitch for apps: " + appList);
            var result = await SendMessage("activate: " + appList);

            return result.Contains("OK");
        }


        /// <summary>
        /// Connects within Consts.TimeoutMilliseconds, writes one line and reads one line back. A
        /// pipe closed before a full line gives an empty string. Any exception, including a connect
        /// timeout, returns its message instead of throwing.
        /// </summary>
        public static async Task<string> SendMessage(string message, string server)
        {
            try
            {
                using (var client = new NamedPipeClientStream(".", server, PipeDirection.InOut, PipeOptions.Asynchronous))
                {
                    await client.ConnectAsync(Consts.TimeoutMilliseconds);
                    Logg("connected");
                    using (var reader = new StreamReader(client))
                    using (var writer = new StreamWriter(client) { AutoFlush = true })
                    {
                        await writer.WriteLineAsync(message);
                        Logg("[KillswitchManager] sent to pipe ");
                        var response = await reader.ReadLineAsync();
                        Logg("[KillswitchManager] result: " + response);
                        return response ?? "";
                    }
                }
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// Same exchange as above, on the fixed pipe "zenravel_killswitch_pipe".
        /// </summary>
        private static async Task<string> SendMessage(string message)
        {
            try
            {

                using (var client = new NamedPipeClientStream(".", "zenravel_killswitch_pipe", PipeDirection.InOut, PipeOptions.Asynchronous))
                {
                    await client.ConnectAsync(Consts.TimeoutMilliseconds);
                    Logg("connected");
                    using (var reader = new StreamReader(client))
                    using (var writer = new StreamWriter(client) { AutoFlush = true })
                    {
                        await writer.WriteLineAsync(message);
                        Logg("[KillswitchManager] sent to pipe ");
                        var response = await reader.ReadLineAsync();
                        Logg("[KillswitchManager] result: " + response);
                        return response ?? "";
                    }
                }
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        public static async Task Stop()
        {
            await Task.Run(() =>
            {
                try
                {
#region new
                    // Only the child from Run is killed; after a wait of up to 10 s it is disposed
                    // and the field is cleared. If Kill or the wait throws, the catch leaves the
                    // field set.
                    if (_killSwitchProcess != null && !_killSwitchProcess.HasExited)
                    {
                        _killSwitchProcess.Kill();
                        _killSwitchProcess.WaitForExit(10000); // Wait up to 10 seconds
                        _killSwitchProcess.Dispose();
                        _killSwitchProcess = null;
                    }
#endregion
                }
                catch (Exception)
                {
                }
            });
        }

        public static async Task StopKillSwitchServiceHost()
        {

            string serviceName = Consts.KillSwitchServiceName;
            bool stopped = false;
            await Task.Run(() =>
            {
                try
                {
                    using (ServiceController service = new ServiceController(serviceName))
                    {
                        // A service that is already stopped or stopping is left alone. Otherwise
                        // it is told to stop and waited on for up to 10 s, and a wait that runs
                        // out throws into the catch, which only logs.
                        if (service.Status != ServiceControllerStatus.Stopped && service.Status != ServiceControllerStatus.StopPending)
                        {
                            service.Stop();
                            service.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromSeconds(10));
                        }
                        stopped = true;
                    }
                }
                catch (Exception ex)
                {
                    ZenraVelLib.Log($"Error stopping service '{serviceName}': {ex.Message}");
                }
            });


        }

        public static async Task<bool> StartKillSwitchServiceHost()
        {
            try
            {
                string serviceName = Consts.KillSwitchServiceName;
                // Searches the installed services by name in any letter case and returns false
                // when none matches.
                var service = ServiceController.GetServices()
                .FirstOrDefault(s => s.ServiceName.Equals(serviceName, StringComparison.OrdinalIgnoreCase));
                if (service == null)
                {
                    return false;
                }

                await Task.Run(async () =>
                {
                    // A running service is stopped first, so the call acts as a restart.
                    if (service.Status == ServiceControllerStatus.Running)
                    {
                        ZenraVelLib.Log($"ZenraVel service {serviceName} already running.");
                    await KillSwitchManager.StopKillSwitchServiceHost();
                    }

                    ZenraVelLib.Log($"Starting ZenraVel service {serviceName}...");
                    try
                    {
                        service.Start();
                        // A start that fails or takes longer than 15 s is logged here and does not
                        // change the return value.
                        service.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromSeconds(15));
                    }
                    catch (Exception ex)
                    {

                        ZenraVelLib.Log($"Error starting ZenraVel service: {ex.Message}");
                    }
                    
                    if (service.Status == ServiceControllerStatus.Running)
                        ZenraVelLib.Log($"ZenraVel service started.");
                    else
                        ZenraVelLib.Log($"ZenraVel service status: {service.Status}");
                });

                // True means the service was found and no exception escaped, not that it reached
                // Running.
                return true;
            }
            catch (Exception ex)
            {
                ZenraVelLib.Log($"StartService exception: {ex.Message}");
                return false;
            }
        }
    }
}
