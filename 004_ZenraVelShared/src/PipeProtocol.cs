using System;
using System.IO;
using System.Threading.Tasks;

namespace ZenraVel.Shared
{
    public static class PipeProtocol
    {
        /// <summary>
        /// Reads a message from the pipe asynchronously.
        /// </summary>
        public static async Task<string> ReadMessageAsync(StreamReader reader)
        {
            try
            {
                // Null is returned both for a missing reader and at end of stream, so callers
                // treat null as a disconnect rather than an empty message.
                if (reader == null || reader.EndOfStream)
                {
                    return null;
                }

                // Read a message from the pipe
                var message = await reader.ReadLineAsync().ConfigureAwait(false);

                // ReadLineAsync returns null when the other end closed before a line arrived.
                if (message == null)
                {
                    // Indicates the client has disconnected
                    return null;
                }

                // The line terminator is stripped, so a message must not contain a newline or it
                // arrives as two messages.
                return message;
            }
            // Win32 ERROR_BROKEN_PIPE, ERROR_NO_DATA and ERROR_PIPE_NOT_CONNECTED as HRESULTs,
            // which do not depend on the display language.
            catch (IOException ex) when (ex.HResult == unchecked((int)0x8007006D) ||
                                         ex.HResult == unchecked((int)0x800700E8) ||
                                         ex.HResult == unchecked((int)0x800700E9) ||
                                         ex.Message.Contains("pipe is broken") ||
                                         ex.Message.Contains("pipe has been ended") ||
                                         ex.Message.Contains("not connected"))
            {
                // The client disconnected, reader broke
                return null;
            }
            catch (Exception)
            {
                // Only the disconnect errors matched above are turned into null; any other
                // IOException or error reaches the caller.
                throw; // Re-throw other unexpected exceptions
            }
        }

        /// <summary>
        /// Writes a message to the pipe asynchronously.
        /// </summary>
        public static async Task WriteMessageAsync(StreamWriter writer, string message)
        {
            // One message per line; WriteLineAsync supplies the terminator that ReadLineAsync on
            // the other side waits for.
            await writer.WriteLineAsync(message);
            // Without the flush the line can sit in the writer's buffer and the reader stays
            // blocked.
            await writer.FlushAsync();
        }

        /// <summary>
        /// Creates a response message following the protocol format.
        /// </summary>
        public static string CreateResponse(string response)
        {
            // Built with CreateRequest's format, so ParseMessage yields command "Response" and the
            // reply text, provided that text has no colon.
            return $"Response:{response}";
        }

        /// <summary>
        /// Parses a message that adheres to the MessageType:MessageParam format.
        /// </summary>
        /// <param name="request">The request message string to be parsed.</param>
        public static void ParseMessage(string request, out string command, out string commandParam)
        {
            // Exactly one colon is required, so a parameter that itself contains ':' yields an
            // empty command and parameter, as does a message with no colon.
            var parts = request.Split(':');
            if (parts.Length == 2)
            {
                command = parts[0];
                commandParam = parts.Length > 1 ? parts[1] : string.Empty; // Handle empty message parameter
            }
            else
            {
                command = string.Empty;
                commandParam = string.Empty;
            }
        }

        public static string CreateRequest(string command, string commandParam)
        {
            return $"{command}:{commandParam}";
        }
    }

    public static class PipeCommand
    {
        public const string StartKillSwitchCommand = "StartKillSwitch";
        public const string StartProxyAPI = "StartProxyAPI";
        public const string StopProxyAPI = "StopProxyAPI";
        public const string StopKillSwitchCommand = "StopKillSwitch";
        public const string VPNServiceControlPipeServer = "ZenraVelPipe";
        public const string KillswitchPipeServer = "ZenraVelPipe_Killswitch";
        public const string UninstallServiceCommand = "Uninstall";
        public const string ConnectVPNCommand = "ConnectVPN";
        public const string VPNServiceStatus = "Status";
        public const string Hello = "Hello";
        public const string Response = "Response";
        public const string Error = "Error";
        public const string ApplyFilterCommand = "ApplyFilter";
        public const string LogCommand = "Log";
        public const string RedirPipeServer = "zenravel_redir_pipe";
        public const string KillswitchProcessPipeServer = "zenravel_killswitch_pipe";
        public const string OK = "OK";
    }
}
