/*
 * Declares two delegate types using the cdecl convention for unmanaged callbacks: one takes a
 * string marshalled as a BSTR, the other takes nothing.
 */
using System.Runtime.InteropServices;
using System.Security.Authentication.ExtendedProtection;



namespace DrawControl3dWrapper
{
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate void CallBackDelegateA([MarshalAs(UnmanagedType.BStr)] string guid);

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate void CallBackDelegate();
}
