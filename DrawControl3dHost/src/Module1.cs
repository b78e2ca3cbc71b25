using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using DrawControl3dWrapper;

/// <summary>
/// The native window that a window handle points to, as windows.h declares it.
/// </summary>
public struct HWND__
{
    public int unused;
}

/// <summary>
/// The module that the native host calls: Init with its window once, then the commands, each handed on to the
/// ControlManager, and Dispose at the end.
/// </summary>
public static class Module1
{
    /// <summary>
    /// The DPI scale of the viewer's window, read when it is created.
    /// </summary>
    public static double scaledH;

    private static ControlManager Manager;

    private const int WS_CHILD = 0x40000000;
    private const int WS_VISIBLE = 0x10000000;

    /// <summary>
    /// Creates the viewer's window as a child of the host's window, the manager with its log, and shows the start
    /// screen.
    /// </summary>
    public static unsafe void Init(HWND__* parent, string logFileName)
    {
        ControlManager.Parent = parent;
        Manager = new ControlManager(new Log(logFileName))
        {
            IdDoc = new List<nint>(),
            Controls = new List<ControlWrapper>()
        };
        var parameters = new HwndSourceParameters("DrawControl3d")
        {
            ParentWindow = (IntPtr)parent,
            WindowStyle = WS_CHILD | WS_VISIBLE
        };
        Manager.HwndSource = new HwndSource(parameters) { SizeToContent = SizeToContent.WidthAndHeight };
        scaledH = Manager.HwndSource.CompositionTarget.TransformToDevice.M22;
        // The host sizes in pixels, so the DPI scale is undone.
        Manager.dpiTransform = new ScaleTransform(1 / scaledH, 1 / scaledH);
        Manager.Background = new StartScreen();
        Manager.HwndSource.RootVisual = Manager.Background;
    }

    /// <summary>
    /// Keeps the host's callback that Select hands each selected GlobalId to.
    /// </summary>
    public static void SetSelectCallback(CallBackDelegateA callback) => ControlWrapper.SelectCallback = callback;

    public static int OpenFile(string path, nint id) => Manager.OpenFile(path, id);
    public static void SetSize(int w, int h) => Manager.SetSize(w, h);
    public static int SelectTheSame() => Manager.SelectTheSame();
    public static int Select() => Manager.Select();
    public static void OnClose(nint id) => Manager.OnClose(id);
    public static void DropFiltering() => Manager.DropFiltering();
    public static void HideElements() => Manager.HideElements();
    public static void SetCulture(string cultureName) => Manager.SetCulture(cultureName);
    public static bool isAllowFilter() => Manager.isAllowFilter();
    public static void FilterModel() => Manager.FilterModel();
    public static void Show() => Manager.Show();
    public static void HideAll() => Manager.HideAll();

    public static void Dispose()
    {
        Manager.Dispose();
        Manager.HwndSource.Dispose();
    }
}
