/*
 * Sequential layout keeps X then Y as two consecutive 32-bit ints.
 */
using System.Runtime.InteropServices;

namespace MyGlobal.FW.Win;

[StructLayout(LayoutKind.Sequential)]
public readonly struct POINT
{
    public readonly int X;
    
    public readonly int Y;
}
