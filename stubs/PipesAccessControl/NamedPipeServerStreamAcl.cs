// Replacement for System.IO.Pipes.NamedPipeServerStreamAcl (.NET 5+), which .NET Framework 4.8
// lacks. It creates the pipe with the given PipeSecurity where the platform allows it. Mono on
// Linux supports neither pipe ACLs nor message mode, so there it creates a byte-mode pipe without
// them; the exchange over the pipe is line-based either way.
namespace System.IO.Pipes
{
    internal static class NamedPipeServerStreamAcl
    {
        public static NamedPipeServerStream Create(string pipeName, PipeDirection direction, int maxNumberOfServerInstances,
            PipeTransmissionMode transmissionMode, PipeOptions options, int inBufferSize, int outBufferSize,
            PipeSecurity pipeSecurity, HandleInheritability inheritability)
        {
            try
            {
                return new NamedPipeServerStream(pipeName, direction, maxNumberOfServerInstances, transmissionMode, options,
                    inBufferSize, outBufferSize, pipeSecurity, inheritability);
            }
            catch (PlatformNotSupportedException)
            {
                return new NamedPipeServerStream(pipeName, direction, maxNumberOfServerInstances, PipeTransmissionMode.Byte, options,
                    inBufferSize, outBufferSize);
            }
        }
    }
}
