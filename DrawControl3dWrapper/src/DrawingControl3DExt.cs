/*
 * Extends the xbim WPF 3D control with selection highlighting, un-hiding and hit testing that
 * respects a set of ghost entities. SetSelection replaces the control's Selection and shows it as
 * one merged mesh built by GetGeometry, which reads stored tessellations from each model's
 * geometry store and places them with that model's positioning transform. GetSelectionGeometry
 * picks a mesh source by entity kind. It falls back to the placement-tree helpers, and for
 * representation items with no stored shape it tessellates on the spot. FindHit runs a WPF hit
 * test and maps a hit vertex back to an entity label through mesh fragments, the same way
 * GetClickedEntity does.
 */
namespace DrawControl3dWrapper
{
    using HelixToolkit.Wpf;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Media.Media3D;
    using Xbim.Common;
    using Xbim.Common.Exceptions;
    using Xbim.Common.Federation;
    using Xbim.Common.Geometry;
    using Xbim.Common.Metadata;
    using Xbim.Geometry.Engine.Interop;
    using Xbim.Ifc;
    using Xbim.Ifc4.Interfaces;
    using Xbim.ModelGeometry.Scene;
    using Xbim.Presentation;

    public class DrawingControl3DExt : DrawingControl3D
    {
        /// <summary>
        /// Entity labels of ghost entities; when the set is non-empty, FindHit passes over hits
        /// whose resolved label is not in it. Only the integer label is stored, so equal labels
        /// from different models are not told apart.
        /// </summary>
        public HashSet<int> GhostInstances = new HashSet<int>();
        /// <summary>
        /// While true, Canvas_MouseDown does not call the base handler, so the base mouse-down
        /// handling is skipped entirely; the flag is only read here and must be set by the caller.
        /// </summary>
        public bool isMenuOpen = false;

        protected override void Canvas_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (!isMenuOpen)
            {
                base.Canvas_MouseDown(sender, e);
            }
        }

        /// <summary>
        /// Every entity in HiddenInstances or IsolateInstances whose EntityLabel matches one in sel
        /// is removed, and showAction is called for each removal, so an entity present in both
        /// lists is reported twice. Matching uses labels only, not models, and sel is enumerated
        /// once per listed instance.
        /// </summary>
        public void ExcludeFromHidden(IEnumerable<IPersistEntity> sel, Action<IPersistEntity> showAction = null)
        {
            if (HiddenInstances != null && HiddenInstances.Any())
            {
                // Matches are gathered first and removed afterwards, because removing from a
                // collection while foreach is enumerating it throws.
                var hiddenToRemove = new List<IPersistEntity>();
                foreach (var inst in HiddenInstances)
                {
                    if (sel.Any(s => inst.EntityLabel == s.EntityLabel))
                    {
                        hiddenToRemove.Add(inst);
                    }
                }
                hiddenToRemove.ForEach(h =>
                {
                    HiddenInstances.Remove(h);
                    showAction?.Invoke(h);
                });
            }
            // The same pass is applied to isolated instances, so the selection is freed from both
            // hiding mechanisms.
            if (IsolateInstances != null && IsolateInstances.Any())
            {
                var hiddenToRemove = new List<IPersistEntity>();
                foreach (var inst in IsolateInstances)
                {
                    if (sel.Any(s => inst.EntityLabel == s.EntityLabel))
                    {
                        hiddenToRemove.Add(inst);
                    }
                }
                hiddenToRemove.ForEach(i =>
                {
                    IsolateInstances.Remove(i);
                    showAction?.Invoke(i);
                });
            }
        }

        /// <summary>
        /// The highlight material is built from SelectionColor's scRGB components. The behaviour is
        /// forced to ShowSelection so that later selection rendering in GetSelectionGeometry draws
        /// the whole Selection.
        /// </summary>
        public void SetSelection(EntitySelection sel)
        {
            var mat = new WpfMaterial(new Xbim.Ifc.XbimColour("Selection", SelectionColor.ScR, SelectionColor.ScG, SelectionColor.ScB, SelectionColor.ScA));

            SelectionBehaviour = SelectionBehaviours.ShowSelection;

            // sel is copied after the clear, so passing the control's own Selection object would
            // leave it empty.
            base.Selection.Clear();
            base.Selection.AddRange(sel);

            // All selected entities go into one mesh, which replaces whatever Highlighted showed
            // before.
            var highlighted = GetGeometry(sel, ModelPositions, mat);
            this.Highlighted.Content = highlighted;
        }

        /// <summary>
        /// The branch order matters: representation item, then shape representation, then void
        /// relation, then ShowSelection mode, then a plain entity, and otherwise an empty mesh. In
        /// the first branch the item is also used as its own product context, so an item that is
        /// not also an IIfcProduct yields an empty mesh.
        /// </summary>
        private WpfMeshGeometry3D GetSelectionGeometry(IPersistEntity newVal, WpfMaterial mat)
        {
            var product = (newVal as IIfcProduct);
            WpfMeshGeometry3D wpfSelect;
            if (newVal is IIfcRepresentationItem)
            {
                if (product == null)
                {
                    wpfSelect = new WpfMeshGeometry3D();
                }
                else
                {
                    var prod = new List<IIfcProduct> { product };
                    var selRepLabels = new List<int> { newVal.EntityLabel };
                    var selModel = product.Model;
                    var modTrans = ModelPositions[selModel].Transform;
                    wpfSelect = GetRepresentationGeometry(mat, prod, selRepLabels, selModel, modTrans, WcsAdjusted);
                    if (wpfSelect.PositionCount == 0) // not cached, we need to do it here
                    {
                        var itm = newVal as IIfcGeometricRepresentationItem;
                        if (itm != null)
                        {
                            // The item is tessellated by a new geometry engine; a null key leaves
                            // the empty stored result in wpfSelect.
                            var geomEngine = new XbimGeometryEngine();
                            var key = geomEngine.Create(itm);
                            if (key != null)
                            {
                                // Precision and deflection angle come from selModel, but the
                                // linear deflection is one twentieth of the main Model's OneMetre,
                                // e.g. OneMetre 1000 (millimetres) gives 50.
                                var shapegeom = geomEngine.CreateShapeGeometry(key, selModel.ModelFactors.Precision,
                                    (Model.ModelFactors.OneMetre / 20), selModel.ModelFactors.DeflectionAngle,
                                    XbimGeometryType.PolyhedronBinary);

                                wpfSelect = GetRepresentationGeometry2(mat, selRepLabels, selModel, modTrans, WcsAdjusted,
                                    shapegeom, product);
                            }
                        }
                    }
                }
            }
            else if (newVal is IIfcShapeRepresentation)
            {
                wpfSelect = WpfMeshGeometry3D.GetGeometry((IIfcShapeRepresentation)newVal, ModelPositions, mat, WcsAdjusted);
            }
            else if (newVal is IIfcRelVoidsElement)
            {
                // For a void relation, the first shape representation of the opening element is
                // highlighted; if there is none, the mesh is empty.
                var productDef = (newVal as IIfcRelVoidsElement).RelatedOpeningElement.Representation;
                var rep = productDef.Representations.OfType<IIfcShapeRepresentation>().FirstOrDefault();
                if (rep != null)
                {
                    wpfSelect = WpfMeshGeometry3D.GetGeometry(rep, ModelPositions, mat, WcsAdjusted);
                }
                else
                {
                    wpfSelect = new WpfMeshGeometry3D();
                }
            }
            else if (SelectionBehaviour == SelectionBehaviours.ShowSelection)
            {
                // In ShowSelection mode newVal itself is ignored and the whole current Selection
                // is rendered.
                wpfSelect = GetGeometry(Selection, ModelPositions, mat);
            }
            else if (newVal != null)
            {
                // newVal's model must have an entry in ModelPositions to supply its transform.
                wpfSelect = WpfMeshGeometry3D.GetGeometry(newVal, ModelPositions[newVal.Model].Transform, mat);
            }
            else
            {
                wpfSelect = new WpfMeshGeometry3D();
            }

            return wpfSelect;
        }

        /// <summary>
        /// Grouping by model opens each geometry store and reader once. A model whose positioning
        /// entry gives no transform is skipped. Each fragment is tagged with the model's
        /// UserDefinedId, which FindHit later uses to find the model again.
        /// </summary>
        public static WpfMeshGeometry3D GetGeometry(EntitySelection selection, XbimModelPositioningCollection positions, Material mat)
        {
            var meshGeometry = new WpfMeshGeometry3D(mat, mat);
            meshGeometry.BeginUpdate();
            var grp = selection.GroupBy(i => i.Model);
            foreach (var item in grp)
            {
                var m = item.Key;
                var trans = positions[m]?.Transform;
                if (trans == null)
                    continue;
                using (var store = m.GeometryStore)
                {
                    using (var reader = store.BeginRead())
                    {
                        foreach (var prod in item)
                        {
                            // Instances of the OpeningsAndAdditionsExcluded representation type
                            // are skipped, and only PolyhedronBinary shapes are added below.
                            foreach (var shapeInstance in reader.ShapeInstancesOfEntity(prod)
                                .Where(x => x.RepresentationType != XbimGeometryRepresentationType.OpeningsAndAdditionsExcluded)
                                )
                            {
                                var shapeGeom = reader.ShapeGeometry(shapeInstance.ShapeGeometryLabel);
                                if (shapeGeom.Format == (byte)XbimGeometryType.PolyhedronBinary)
                                {
                                    // The instance's own transformation is composed with the model
                                    // positioning transform, so the shape lands in viewer
                                    // coordinates.
                                    var localTransform = shapeInstance.Transformation * trans;

                                    meshGeometry.Add(shapeGeom.ShapeData, shapeInstance.IfcTypeId, shapeInstance.IfcProductLabel,
                                        shapeInstance.InstanceLabel, localTransform , (short)m.UserDefinedId);
                                }
                            }
                        }
                    }
                }
            }
            // EndUpdate closes the BeginUpdate batch; the mesh is returned only after all groups
            // are added.
            meshGeometry.EndUpdate();
            return meshGeometry;
        }
            /// <summary>
            /// Places one shape that was tessellated outside the store at the context product's
            /// ObjectPlacement, taken from a placement tree built anew on each call. Its instance
            /// label is -1 because no stored shape instance exists. A shape in any format other
            /// than PolyhedronBinary gives an empty mesh.
            /// </summary>
            internal static WpfMeshGeometry3D GetRepresentationGeometry2(System.Windows.Media.Media3D.Material mat, IEnumerable<int> representationLabels,
            IModel selModel, XbimMatrix3D modelTransform, bool wcsAdjust, XbimShapeGeometry shapegeom, IIfcProduct contextualProduct)
        {
            var pTree = new XbimPlacementTree(selModel, wcsAdjust);
            var position = pTree[contextualProduct.ObjectPlacement.EntityLabel];
            var wpfMeshGeom = new WpfMeshGeometry3D(mat, mat);
            wpfMeshGeom.BeginUpdate();

            if (shapegeom.Format == XbimGeometryType.PolyhedronBinary)
            {
                var transform = position * modelTransform;

                wpfMeshGeom.Add(((IXbimShapeGeometryData)shapegeom).ShapeData, contextualProduct.ExpressType.TypeId, contextualProduct.EntityLabel,
                    -1, transform, (short)contextualProduct.Model.UserDefinedId);
            }
            wpfMeshGeom.EndUpdate();
            return wpfMeshGeom;
        }

        /// <summary>
        /// Stored shape geometries whose IfcShapeLabel is in representationLabels are added once
        /// per product, at that product's placement, so 2 products and 3 geometries give 6 entries.
        /// When nothing is stored the mesh stays empty, which GetSelectionGeometry detects as
        /// PositionCount 0.
        /// </summary>
        internal static WpfMeshGeometry3D GetRepresentationGeometry(System.Windows.Media.Media3D.Material mat, IEnumerable<IIfcProduct> productContexts, IEnumerable<int> representationLabels, IModel selModel, XbimMatrix3D modelTransform, bool wcsAdjust)
        {
            var tree = new XbimPlacementTree(selModel, wcsAdjust);
            var wpfMeshGeom = new WpfMeshGeometry3D(mat, mat);
            wpfMeshGeom.BeginUpdate();
            using (var store = selModel.GeometryStore)
            {
                using (var reader = store.BeginRead())
                {
                    // This LINQ query is deferred, so it is evaluated again for every product
                    // inside the open reader.
                    var geometries = reader.ShapeGeometries.Where(x => representationLabels.Contains(x.IfcShapeLabel));

                    foreach (var product in productContexts)
                    {
                        // be it normal or mapped geometry
                        var position = tree[product.ObjectPlacement.EntityLabel];
                        // get the geometry
                        foreach (IXbimShapeGeometryData geom in geometries)
                        {
                            if (geom.Format == (byte)XbimGeometryType.PolyhedronBinary)
                            {
                                var transform = position * modelTransform;

                                wpfMeshGeom.Add(geom.ShapeData, product.ExpressType.TypeId,
                                    product.EntityLabel, -1, transform, (short)product.Model.UserDefinedId);
                            }
                        }
                    }
                }
            }
            wpfMeshGeom.EndUpdate();
            return wpfMeshGeom;
        }
        /// <summary>
        /// Returns the first hit that has a mesh, carries a non-null Tag and passes the ghost
        /// check, or null if no hit qualifies. MeshVisual3D subtrees are excluded from testing by
        /// the filter.
        /// </summary>
        protected override RayMeshGeometry3DHitTestResult FindHit(Point position)
        {

            RayMeshGeometry3DHitTestResult result = null;

            var hitFilterCallback = new HitTestFilterCallback(oFilter => {
                if (oFilter is MeshVisual3D)
                    return HitTestFilterBehavior.ContinueSkipSelfAndChildren;
                return HitTestFilterBehavior.Continue;
            });
            var hitResultCallback = new HitTestResultCallback(hit =>
            {
                var rayMeshHit = hit as RayMeshGeometry3DHitTestResult;
                if (rayMeshHit?.MeshHit == null)
                    return HitTestResultBehavior.Continue;

                // Untagged geometry is not one of the model meshes, so it is passed over.
                if (rayMeshHit.ModelHit.GetValue(FrameworkElement.TagProperty) == null)
                    return HitTestResultBehavior.Continue;

                var tag = rayMeshHit?.ModelHit?.GetValue(FrameworkElement.TagProperty);
                var label = -1;
                if (tag is XbimInstanceHandle)
                {
                    label = ((XbimInstanceHandle)tag).GetEntity().EntityLabel;
                }
                else
                {
                    if (tag is WpfMeshGeometry3D wpfMesh)
                    {
                        // Meshes.Find maps a vertex index to its fragment. ModelId 0 means the
                        // main Model; any other id is matched against the UserDefinedId of a
                        // referenced model, the same id GetGeometry writes.
                        var meshFrag = wpfMesh.Meshes.Find(rayMeshHit.VertexIndex1);
                        var modelId = meshFrag.ModelId;
                        IModel model = null;
                        if (modelId == 0)
                        {
                            model = Model;
                        }
                        else
                        {
                            foreach (var refModel in Model.ReferencedModels)
                            {
                                if (refModel.Model.UserDefinedId == modelId)
                                {
                                    model = refModel.Model;
                                    break;
                                }
                            }
                        }

                        if (model != null)
                        {
                            // If the first vertex of the hit triangle lies in no fragment, the
                            // second and then the third are tried.
                            if (meshFrag.IsEmpty)
                            {
                                meshFrag = wpfMesh.Meshes.Find(rayMeshHit.VertexIndex2);
                            }
                            if (meshFrag.IsEmpty)
                            {
                                meshFrag = wpfMesh.Meshes.Find(rayMeshHit.VertexIndex3);
                            }
                            if (!meshFrag.IsEmpty)
                            {
                                label = meshFrag.EntityLabel;
                            }
                        }
                    }
                    else if (tag is XbimMeshLayer<WpfMeshGeometry3D, WpfMaterial>)
                    {
                        label = GetClickedEntity(rayMeshHit)?.EntityLabel ?? -1;
                    }
                }
                // With GhostInstances {5, 9}, a hit resolved to 7 is skipped and testing goes on,
                // while 9 is accepted. An unresolved label of -1 is always accepted, as is any hit
                // when the set is empty.
                if (label != -1 && GhostInstances.Count > 0 && !GhostInstances.Contains(label))
                {
                    return HitTestResultBehavior.Continue;
                }
                result = rayMeshHit;
                return HitTestResultBehavior.Stop;
            });
            System.Windows.Media.VisualTreeHelper.HitTest(Viewport.Viewport, hitFilterCallback, hitResultCallback, new PointHitTestParameters(position));
            return result;
        }

        /// <summary>
        /// Resolves a hit on an XbimMeshLayer through its Visible mesh, using the same fragment and
        /// model lookup as FindHit. It returns the entity from the resolved model's Instances, or
        /// null if the tag is not a layer, no model matches or no fragment is found.
        /// </summary>
        private IPersistEntity GetClickedEntity(System.Windows.Media.Media3D.RayMeshGeometry3DHitTestResult hit)
        {
            var visual = hit?.ModelHit.GetValue(FrameworkElement.TagProperty) as XbimMeshLayer<WpfMeshGeometry3D, WpfMaterial>;
            if (visual == null)
                return null;

            var meshFrag = visual.Visible.Meshes.Find(hit.VertexIndex1);
            var modelId = meshFrag.ModelId;
            IModel model = null;
            if (modelId == 0)
            {
                model = Model;
            }
            else
            {
                foreach (var refModel in Model.ReferencedModels)
                {
                    if (refModel.Model.UserDefinedId == modelId)
                    {
                        model = refModel.Model;
                        break;
                    }
                }
            }
            if (model == null)
                return null;

            if (meshFrag.IsEmpty)
            {
                meshFrag = visual.Visible.Meshes.Find(hit.VertexIndex2);
            }
            if (meshFrag.IsEmpty)
            {
                meshFrag = visual.Visible.Meshes.Find(hit.VertexIndex3);
            }
            if (!meshFrag.IsEmpty)
            {
                return model.Instances[meshFrag.EntityLabel];
            }

            return null;
        }
    }
}
