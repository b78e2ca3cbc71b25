/*
 * Exception type with only a parameterless constructor and no extra data.
 */
using System;
using System.Windows;
using System.Windows.Media.Media3D;

using Xbim.Common;
using Xbim.Common.Geometry;
using HelixToolkit.Wpf;

namespace DrawControl3dWrapper
{
class TryAnotherSelection : Exception
{   public TryAnotherSelection() {} 
}
}
