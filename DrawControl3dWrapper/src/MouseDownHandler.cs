/*
 * Declares a delegate type whose signature matches WPF mouse button handlers, taking the sender
 * and the MouseButtonEventArgs that carry the button state and position.
 */
using System;
using System.Security.Authentication.ExtendedProtection;
using System.Windows;
using System.Windows.Media;
using System.Windows.Input;
using Xbim.Presentation;
using Xbim.Ifc;
using Xbim.Common;
using Xbim.Common.Step21;
using Xbim.Geometry.Engine.Interop;
using Color = System.Drawing.Color;
using Font = System.Drawing.Font;
using System.Windows.Controls;
using System.Runtime.InteropServices.ComTypes;
using System.Windows.Media.Effects;
namespace DrawControl3dWrapper
{
    public delegate void MouseDownHandler(Object sender, MouseButtonEventArgs e);
}
