using System;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using Windows.Win32.System.Diagnostics.ProcessSnapshotting;

namespace Windows.Win32
{

    /// <summary>Represents a safe handle that invokes PssWalkMarkerFree when disposed.</summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.269+368685089b.RR")]
    internal class PssWalkMarkerFreeSafeHandle : SafeHandle
    {
        #region Fields
        /// <summary>
        /// -1 is the starting invalid value, and IsInvalid also treats 0 as invalid. SafeHandle
        /// never calls ReleaseHandle for an invalid handle, so neither value reaches
        /// PssWalkMarkerFree. That call returns a Win32 error code, so only 0 counts as success and
        /// any other value makes ReleaseHandle report failure.
        /// </summary>
        private static readonly IntPtr INVALID_HANDLE_VALUE = new IntPtr(-1);
        #endregion

        #region Constructors
        /// <summary>Initializes a new instance of the <see cref="PssWalkMarkerFreeSafeHandle" /> class.</summary>
        /// <param name="preexistingHandle">An <see cref="IntPtr" /> object that represents the pre-existing handle to use.</param>
        /// <param name="ownsHandle"><see langword="true" /> to reliably release the handle during the finalization phase; <see langword="false" /> to prevent reliable release (not recommended).</param>
        internal PssWalkMarkerFreeSafeHandle(IntPtr preexistingHandle, bool ownsHandle = true) : base(INVALID_HANDLE_VALUE, ownsHandle) => this.SetHandle(preexistingHandle);

        /// <summary>Initializes a new instance of the <see cref="PssWalkMarkerFreeSafeHandle" /> class.</summary>
        internal PssWalkMarkerFreeSafeHandle() : base(INVALID_HANDLE_VALUE, true)
        {
        }
        #endregion

        #region Properties
        /// <inheritdoc/>
        public override bool IsInvalid => this.handle.ToInt64() is (-1) or (0L);
        #endregion

        #region Methods
        /// <summary>When overridden in a derived class, executes the code required to free the handle.</summary>
        /// <returns>
        /// <see langword="true" /> if the handle is released successfully; otherwise, in the event of a catastrophic failure, <see langword="false" />. In this case, it generates a ReleaseHandleFailed Managed Debugging Assistant.
        /// </returns>
        protected override bool ReleaseHandle() => PInvoke.PssWalkMarkerFree(new HPSSWALK(this.handle)) == 0;
        #endregion
    }
}
