/*
 * Holds sixteen M128A pointers as separate fields and has no span accessors, so each element is
 * read or written by its field name, and Length always reports 16.
 */
namespace Windows.Win32.System.Diagnostics.Debug;

internal unsafe struct P__M128A_16
{
    private const int SpanLength = 16;
    internal M128A* _0;
    internal M128A* _1;
    internal M128A* _2;
    internal M128A* _3;
    internal M128A* _4;
    internal M128A* _5;
    internal M128A* _6;
    internal M128A* _7;
    internal M128A* _8;
    internal M128A* _9;
    internal M128A* _10;
    internal M128A* _11;
    internal M128A* _12;
    internal M128A* _13;
    internal M128A* _14;
    internal M128A* _15;

    internal readonly int Length => SpanLength;
}
