using System.IO.Pipes;
using ZenraVel.Shared;

namespace ZenraVel.Lib
{
    /// <summary>
    /// Client of the service host's command pipes: one request line out, one response line back.
    /// </summary>
    public class NorvoLixServicePipe
    {
        private NamedPipeClientStream _client;
        public StreamWriter writer;
        public StreamReader reader;

        /// <summary>
        /// Waits Consts.TimeoutMilliseconds for the server unless notimeout is set.
        /// </summary>
        public async Task<bool> ConnectToServiceAsync(string pipeName, bool notimeout)
        {
            try
            {
                _client = new NamedPipeClientStream(".", pipeName, PipeDirection.InOut, PipeOptions.Asynchronous);
                if (notimeout)
                {
                    await _client.ConnectAsync();
                }
                else
                {
                    await _client.ConnectAsync(Consts.TimeoutMilliseconds);
                }
                reader = new StreamReader(_client);
                writer = new StreamWriter(_client) { AutoFlush = true };
                return true;
            }
            catch (Exception ex)
            {
                ZenraVelLib.Log($"Connect to pipe {pipeName} failed: {ex.Message}");
                DisconnectFromService();
                return false;
            }
        }

        /// <summary>
        /// A failure comes back as text starting with "Error" instead of an exception.
        /// </summary>
        public async Task<string> SendMessageAsync(string request)
        {
            try
            {
                await PipeProtocol.WriteMessageAsync(writer, request);
                return await PipeProtocol.ReadMessageAsync(reader) ?? PipeCommand.Error + ": pipe closed";
            }
            catch (Exception ex)
            {
                return PipeCommand.Error + ": " + ex.Message;
            }
        }

        public void DisconnectFromService()
        {
            try { writer?.Dispose(); } catch { }
            try { reader?.Dispose(); } catch { }
            try { _client?.Dispose(); } catch { }
            writer = null;
            reader = null;
            _client = null;
        }
    }
}
