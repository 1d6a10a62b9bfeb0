/*
 * Sequential layout keeps Left, Top, Right and Bottom in memory as four consecutive 32-bit ints.
 */
using System.Runtime.InteropServices;

namespace MyGlobal.FW.Win;

//To avoid confusion with Windows.RECT

[StructLayout(LayoutKind.Sequential)]
public readonly struct MyRect
{
    public readonly int Left;

    public readonly int Top;

    public readonly int Right;

    public readonly int Bottom;
}
