using System;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using Windows.Win32.Foundation;

namespace Windows.Win32
{

    /// <summary>
    /// Represents a safe handle which invokes ReleaseActCtx when disposed.
    /// </summary>
    /// <seealso href="https://learn.microsoft.com/windows/win32/api/winbase/nf-winbase-releaseactctx">ReleaseActCtx</seealso>
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.269+368685089b.RR")]
    internal class ReleaseActCtxSafeHandle : SafeHandle
    {
        #region Fields
        /// <summary>
        /// -1 is the starting invalid value, and IsInvalid also treats 0 as invalid. SafeHandle
        /// skips ReleaseHandle for both values, so ReleaseActCtx only ever sees a handle that was
        /// actually set.
        /// </summary>
        private static readonly IntPtr INVALID_HANDLE_VALUE = new IntPtr(-1);
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="ReleaseActCtxSafeHandle" /> class.
        /// </summary>
        /// <param name="preexistingHandle">An object that represents the pre-existing handle to use.</param>
        /// <param name="ownsHandle">
        /// <see langword="true"/> to reliably release the handle during the finalization phase; otherwise, <see langword="false"/> (not recommended).</param>
        internal ReleaseActCtxSafeHandle(IntPtr preexistingHandle, bool ownsHandle = true)
            : base(INVALID_HANDLE_VALUE, ownsHandle) =>
            SetHandle(preexistingHandle);

        /// <summary>
        /// Initializes a new instance of the <see cref="ReleaseActCtxSafeHandle" /> class.
        /// </summary>
        internal ReleaseActCtxSafeHandle()
            : base(INVALID_HANDLE_VALUE, true)
        {
        }
        #endregion

        #region Properties
        /// <inheritdoc />
        public override bool IsInvalid => handle.ToInt64() is (-1) or (0L);
        #endregion

        #region Methods
        /// <summary>
        /// When overridden in a derived class, executes the code required to free the handle.
        /// </summary>
        /// <returns>
        /// <see langword="true"/> if the handle is released successfully; otherwise, in the event of a catastrophic failure, <see langword="false"/>. In this case, it generates a ReleaseHandleFailed Managed Debugging Assistant.
        /// </returns>
        protected override bool ReleaseHandle()
        {
            // ReleaseActCtx returns no status, so there is nothing to check here.
            PInvoke.ReleaseActCtx(new HANDLE(handle));
            // Release is always reported as successful, so this handle never raises the
            // ReleaseHandleFailed assistant.
            return true;
        }
        #endregion
    }
}
