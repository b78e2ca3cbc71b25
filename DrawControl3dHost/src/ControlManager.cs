/*
 * Keeps one ControlWrapper viewer per document id and shows only the active one inside a shared
 * HwndSource. IdDoc and Controls are parallel lists: the position of an id in IdDoc is the
 * position of its control in Controls, so OpenFile and OnClose always add or remove at the same
 * index in both. Current is the displayed control, and most methods forward to it, doing nothing
 * or returning 0 or false when no document is active. IdDoc, Controls, HwndSource and dpiTransform
 * are not assigned in this class, so they must be set before OpenFile, SetSize or OnClose runs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using DrawControl3dWrapper;
using System.Runtime.InteropServices;
using HelixToolkit.Wpf;
using Xbim.Common;
using Xbim.Ifc;
using Microsoft.Extensions.Logging;

internal class ControlManager : IDisposable
{
    public unsafe static HWND__* Parent;
    public List<nint> IdDoc;
    public List<string> IfcFileDoc;

    public List<ControlWrapper> Controls;
    public ControlWrapper Current;
    public HwndSource HwndSource;
    public ScaleTransform dpiTransform;
    public StartScreen Background;
    /// <summary>
    /// Remembered culture, applied to controls created later in OpenFile; null means no culture has
    /// been set.
    /// </summary>
    private string _CultureName;
    private Log m_Log;

    public ControlManager(Log logger)
    {
        m_Log = logger;
        _CultureName = null;
    }

    public int OpenFile(string path, nint id)
    {
        try
        { 
            // Hides the previously shown control before switching, so only one control is visible
            // at a time.
            if (Current != null)
                Current.Visibility = Visibility.Hidden;

            m_Log.log("docid:" + id);

            // A new control is created only for an unseen id; reopening a known id reuses its
            // control and loads the path into it again.
            if (!IdDoc.Contains(id))
            {

                Current = new ControlWrapper();
                Current.InitializeComponent();

                Current.SetLogFileName(m_Log.GetFilename());
                if(_CultureName != null)
                    Current.SetCulture(_CultureName);
                Current.Visibility = Visibility.Hidden;

                IdDoc.Add(id);
                Controls.Add(Current);
            }
            // For example, with IdDoc [A, B] and id B, doc is 1 and Controls[1] becomes Current.
            var doc = IdDoc.IndexOf(id);
            Current = Controls[doc];
            Current.Visibility = Visibility.Visible;
            Current.LoadAnyModel(path, false);
           
            // Clears the hosted visual, then attaches the current control so the host window
            // displays it.
            HwndSource.RootVisual = null;
            HwndSource.RootVisual = Current;
            Current.LayoutTransform = dpiTransform;
            return 0;
        }
        catch (OutOfMemoryException)
        {
            // Only out-of-memory is caught and turned into -98; any other exception reaches the
            // caller.
            m_Log.log("Out of memory, can't open model");
            return -98;
        }
    }

    public void SetSize(int w,  int h) {
        m_Log.log("dbcg scalefactor: "+Module1.scaledH +" ah:"+ Background.ActualHeight + " aw:"+Background.ActualWidth +" w:"+Background.Width + " h:"+Background.Height);
        // Without an active control, the start screen is resized only while it is the hosted
        // visual; otherwise only the log line is written.
        if (Current != null)
        {
            Current.Width = w;
            Current.Height = h;
        }
        else {
            if (HwndSource.RootVisual == Background)
            {
                Background.Width = w;
                Background.Height = h;

            }
        }
    }

    public int SelectTheSame()
    {
        int val = 0;
        if (Current != null)
        {
            m_Log.log("SelectTheSameTrace:ControlManager");
            val = Current.SelectTheSame();
            m_Log.log("SelectTheSameTrace:ControlManager: " + val);
        }
        return val;
    }

    public int Select()
    {
        int val = 0;
        if (Current != null)
        {
            m_Log.log("SelectTrace:ControlManager");
            val = Current.Select();
            m_Log.log("SelectTrace:ControlManager: " + val);
        }
        return val;
    }

    public void OnClose(nint id)
    {
        // An unknown id gives -1 and is ignored. Closing any known id clears Current and the
        // hosted visual, even if another document was shown; removing index 0 from [A, B] moves B
        // to index 0.
        var doc = IdDoc.IndexOf(id);
        if (doc > -1)
        {
            m_Log.log("close docId:" + id);
            Current = null;
            HwndSource.RootVisual = null;
            Controls.RemoveAt(doc);
            IdDoc.RemoveAt(doc);
        }
    }

    public void DropFiltering()
    {
        if (Current != null)
            Current.DropFilter();
    }

    public void HideElements()
    {
        if(Current!=null)
            Current.HideElements();
    }

    public void SetCulture(string cultureName)
    {
        _CultureName = cultureName;
        // Controls may still be null; the culture is stored anyway and applied when controls are
        // created.
        if (Controls != null)
        {
            foreach (var c in Controls)
            {
                if (c != null)
                    c.SetCulture(cultureName);
            }
        }
    }

    public bool isAllowFilter()
    {
        bool val = false;
        if (Current != null)
            val = Current.isAllowFilter();
        return val;
    }

    public void FilterModel()
    {
        if (Current != null)
            Current.FilterModel();
    }

    public void Show()
    {
        if (Current != null)
            Current.Show();
    }

    public void HideAll()
    {
        if (Current != null)
            Current.HideAll();
    }

    protected virtual void Dispose(bool disposing)
    {
       
    }

    public void Dispose()
    {
        this.Dispose(true);
        GC.SuppressFinalize(this);
    }
}
