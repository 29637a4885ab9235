using ZenraVel.Lib;
using ZenraVel.Shared;
using WelraTix;
using System;
using System.IO;
using System.IO.Pipes;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;

namespace ZenraVel.Lib
{
    internal class ServiceCommPipe
    {
        private const int BUFFER_SIZE = 4096;
        private NamedPipeServerStream server;
        private StreamReader reader;
        private StreamWriter writer;
        private CancellationTokenSource _cts;
        private readonly object _writeLock = new object();

        public delegate Task<string> MessageReceivedHandler(ServiceCommPipe sender, string message);
        public event MessageReceivedHandler MessageReceived;

        private TaskCompletionSource<bool> _readyTcs;
        public System.Threading.Tasks.Task Ready => _readyTcs?.Task ?? System.Threading.Tasks.Task.CompletedTask;

        public async Task InitCommService(string pipeServerName)
        {
            Program.Log1("[PIPE_SERVICE] " + pipeServerName + " Initialize communication pipe...");
            _cts = new CancellationTokenSource();

            var communication = new SecurityIdentifier(WellKnownSidType.AuthenticatedUserSid, null);
            PipeSecurity pipeSecurity = new PipeSecurity();

            var pipeAccessRule = new PipeAccessRule(communication,
                PipeAccessRights.ReadData |
                PipeAccessRights.WriteData |
                PipeAccessRights.CreateNewInstance |
                PipeAccessRights.ReadExtendedAttributes |
                PipeAccessRights.WriteExtendedAttributes |
                PipeAccessRights.ReadAttributes |
                PipeAccessRights.WriteAttributes |
                PipeAccessRights.ReadPermissions,
                AccessControlType.Allow);

            pipeSecurity.AddAccessRule(pipeAccessRule);

            // create readiness indicator so callers can await creation
            _readyTcs = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            _readyTcs.TrySetResult(true);

            try
            {
                while (!_cts.IsCancellationRequested)
                {
                    try
                    {
                        // Create a fresh server for each client connection
                        server = NamedPipeServerStreamAcl.Create(
                            pipeServerName,                    // pipeName
                            PipeDirection.InOut,               // direction
                            NamedPipeServerStream.MaxAllowedServerInstances, // maxNumberOfServerInstances
                            PipeTransmissionMode.Message,      // transmissionMode
                            PipeOptions.Asynchronous,          // options
                            BUFFER_SIZE,                       // inBufferSize
                            BUFFER_SIZE,                       // outBufferSize
                            pipeSecurity,                      // pipeSecurity
                            HandleInheritability.None);          // inheritability

                        Program.Log1("[PIPE_SERVICE] Waiting for connection...");
                        await server.WaitForConnectionAsync().ConfigureAwait(false);

                        if (!server.IsConnected)
                        {
                            Program.Log1("[PIPE_SERVICE] Server not connected after WaitForConnectionAsync.");
                            continue; // create a new server and wait again
                        }

                        reader = new StreamReader(server);
                        writer = new StreamWriter(server) { AutoFlush = true };

                        Program.Log1("[PIPE_SERVICE] Client connected.");

                        // Handle messages for this client until they disconnect
                        await HandleClientSession().ConfigureAwait(false);

                        Program.Log1("[PIPE_SERVICE] Client disconnected, waiting for next client...");
                    }
                    catch (OperationCanceledException)
                    {
                        Program.Log1("[PIPE_SERVICE] Server loop cancelled.");
                        break;
                    }
                    catch (Exception ex)
                    {
                        Program.Log1("[PIPE_SERVICE] Error in server loop: " + ex.Message);
                        await Task.Delay(1000).ConfigureAwait(false);
                    }
                    finally
                    {
                        // Clean up current client connection
                        CleanupCurrentClient();
                    }
                }
            }
            catch (Exception gg)
            {
                Program.Log1("[PIPE_SERVICE] InitCommService failed: " + gg.Message);
            }
            finally
            {
                try { CleanupCurrentClient(); } catch { }
            }
        }

        private async Task HandleClientSession()
        {
            while (!_cts.IsCancellationRequested && server != null && server.IsConnected)
            {
                try
                {
                    string message = await PipeProtocol.ReadMessageAsync(reader).ConfigureAwait(false);
                    if (message == null)
                    {
                        // Client disconnected
                        Program.Log1("[PIPE_SERVICE] ReadMessageAsync returned null - client disconnected.");
                        break;
                    }

                    if (string.IsNullOrEmpty(message))
                    {
                        // Empty message, ignore
                        Program.Log1("[PIPE_SERVICE] ReadMessageAsync returned empty string - ignoring.");
                        continue;
                    }

                    Program.Log1($"[PIPE_SERVICE] Received: '{message}'");

                    string resp = "";

                    try
                    {
                        var handler = MessageReceived;
                        if (handler == null)
                        {
                            resp = PipeProtocol.CreateResponse("Error: No handler registered");
                        }
                        else
                        {
                            resp = await handler(this, message).ConfigureAwait(false) ?? PipeProtocol.CreateResponse("Null response");
                        }
                    }
                    catch (Exception hx)
                    {
                        Program.Log1($"[PIPE_SERVICE] Message handler threw: {hx.ToString()}");
                        resp = PipeProtocol.CreateResponse("HandlerError: " + hx.Message);
                    }

                    await PipeProtocol.WriteMessageAsync(writer, resp).ConfigureAwait(false);
                }
                catch (OperationCanceledException)
                {
                    Program.Log1("[PIPE_SERVICE] Client session cancelled.");
                    break;
                }
                catch (IOException ioEx)
                {
                    // Expected when client disconnects
                    Program.Log1("[PIPE_SERVICE] IO error (client disconnected): " + ioEx.Message);
                    break;
                }
                catch (Exception ex)
                {
                    Program.Log1($"[PIPE_SERVICE] Unexpected error in client session: {ex.ToString()}");
                }
            }
        }

        private void CleanupCurrentClient()
        {
            try { writer?.Dispose(); writer = null; } catch { }

            try { reader?.Dispose(); reader = null; } catch { }

            if (server != null)
            {
                try
                {
                    if (server.IsConnected)
                    {
                        try { server.Disconnect(); } catch { }
                    }
                }
                catch { }

                try { server.Dispose(); } catch { }
                server = null;
            }
        }

        public void UninitCommService()
        {
            try
            {
                Program.Log("[SERVICE] Uninitializing communication service.", false);
                Program.Log1("[PIPE_SERVICE] UninitCommService called. Stack: " + Environment.StackTrace);

                // Signal cancellation
                _cts?.Cancel();

                // Clean up current client connection
                // Pending reader/writer operations will throw IO errors / ObjectDisposedException
                CleanupCurrentClient();
            }
            catch (Exception ex)
            {
                Program.Log1("[PIPE_SERVICE] UninitCommService error: " + ex.Message);
            }
        }
    }
}
