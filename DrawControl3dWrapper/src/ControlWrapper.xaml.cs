using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using Xbim.Common;
using Xbim.Common.Metadata;
using Xbim.Ifc;
using Xbim.Ifc4.Interfaces;
using Xbim.ModelGeometry.Scene;
using Xbim.Presentation;

namespace DrawControl3dWrapper
{
    /// <summary>
    /// The viewer of one document: a DrawingControl3DExt that ControlManager drives. ControlManager calls
    /// InitializeComponent itself after creating it.
    /// </summary>
    public partial class ControlWrapper : UserControl
    {
        /// <summary>
        /// The host's callback that Select hands each selected GlobalId to; the start sets it once for every control.
        /// </summary>
        public static CallBackDelegateA SelectCallback;

        private Log m_Log;

        public void SetLogFileName(string fileName)
        {
            m_Log = new Log(fileName);
        }

        public void SetCulture(string cultureName)
        {
            Localization.SetCulture(cultureName);
        }

        /// <summary>
        /// Opens an IFC file, creates its geometry and shows it in place of the model shown before. With keepView
        /// false the view is reset to show the whole model; with true it stays as it is.
        /// </summary>
        public void LoadAnyModel(string fileName, bool keepView)
        {
            m_Log?.log("open model: " + fileName);
            var model = IfcStore.Open(fileName);
            new Xbim3DModelContext(model).CreateContext();
            DrawingControl.Model?.Dispose();
            DrawingControl.Model = model;
            if (!keepView)
                DrawingControl.ViewHome();
        }

        /// <summary>
        /// Selects every entity of the model whose type is the type of a selected one, and answers how many.
        /// </summary>
        public int SelectTheSame()
        {
            var types = new HashSet<ExpressType>(DrawingControl.Selection.Select(e => e.ExpressType));
            var same = new EntitySelection();
            if (types.Count > 0)
                same.AddRange(DrawingControl.Model.Instances.Where(e => types.Contains(e.ExpressType)));
            DrawingControl.SetSelection(same);
            return same.Count;
        }

        /// <summary>
        /// Hands each selected entity's GlobalId to the host, one call each, and answers how many.
        /// </summary>
        public int Select()
        {
            int count = 0;
            foreach (var root in DrawingControl.Selection.OfType<IIfcRoot>())
            {
                SelectCallback?.Invoke(root.GlobalId);
                count++;
            }
            return count;
        }

        public void HideElements()
        {
            Hide(DrawingControl.Selection);
        }

        public void HideAll()
        {
            Hide(DrawingControl.Model.Instances.OfType<IIfcProduct>());
        }

        private void Hide(IEnumerable<IPersistEntity> entities)
        {
            DrawingControl.HiddenInstances.AddRange(entities.Except(DrawingControl.HiddenInstances, new PersistEquality()));
            DrawingControl.ReloadModel();
        }

        public void Show()
        {
            DrawingControl.ExcludeFromHidden(DrawingControl.Selection);
            DrawingControl.ReloadModel();
        }

        public bool isAllowFilter()
        {
            return DrawingControl.Selection.Any();
        }

        public void FilterModel()
        {
            DrawingControl.IsolateInstances.Clear();
            DrawingControl.IsolateInstances.AddRange(DrawingControl.Selection.Distinct(new PersistEquality()));
            DrawingControl.ReloadModel();
        }

        public void DropFilter()
        {
            DrawingControl.HiddenInstances.Clear();
            DrawingControl.IsolateInstances.Clear();
            DrawingControl.ReloadModel();
        }
    }
}
