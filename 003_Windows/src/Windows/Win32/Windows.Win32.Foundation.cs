/*
 * Declares a sequential struct whose memory is sixteen consecutive ulong pointers, one per field
 * from _0 to _15.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Windows.Win32.Foundation;

namespace Windows.Win32
{

    /// <summary>Represents P_ulong_16.</summary>
    [StructLayout(LayoutKind.Sequential)]
    internal unsafe struct P__ulong_16
    {
        private const int SpanLength = 16;

        internal ulong* _0;

        internal ulong* _1;

        internal ulong* _2;

        internal ulong* _3;

        internal ulong* _4;

        internal ulong* _5;

        internal ulong* _6;

        internal ulong* _7;

        internal ulong* _8;

        internal ulong* _9;

        internal ulong* _10;

        internal ulong* _11;

        internal ulong* _12;

        internal ulong* _13;

        internal ulong* _14;

        internal ulong* _15;

        /// <summary>
        /// Always reports 16, even when some fields are null.
        /// </summary>
        internal readonly int Length => SpanLength;
    }
}
