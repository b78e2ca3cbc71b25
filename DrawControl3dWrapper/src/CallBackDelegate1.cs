/*
 * Declares a callback delegate that native code can invoke, passing a string marshaled as a BSTR
 * and receiving a string back.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using HelixToolkit.Wpf;
using System.Windows.Media.Media3D;
using System.Runtime.InteropServices;
using System.Windows.Shell;
using Xbim.Presentation.ModelGeomInfo;
using Xbim.ModelGeometry.Scene;
using Xbim.IO.Memory;

namespace DrawControl3dWrapper
{
    /// <summary>
    /// Cdecl means the native caller, not this callee, cleans up the stack, so both sides must
    /// agree on it.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    delegate string CallBackDelegate1([MarshalAs(UnmanagedType.BStr)] string guid);
}
