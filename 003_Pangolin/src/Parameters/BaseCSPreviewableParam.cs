using Grasshopper.Kernel;
using Pangolin.DataTypes;
using DalraVan.ModelObjects.General;
using Rhino.Geometry;

namespace Pangolin.Parameters;

/// <summary>
/// Adds viewport preview to the base parameter; Grasshopper queries the preview members through
/// IGH_PreviewObject.
/// </summary>
public abstract class BaseCSPreviewableParam<T,Q> : BaseCSParam<T,Q>, IGH_PreviewObject where T: BaseCSType<Q> where Q:class, IModelObject {
    protected BaseCSPreviewableParam(string name, string nickname, string description, string category, string subcategory, GH_ParamAccess access) : base(
        name, nickname, description, category, subcategory, access) {
        
    }

    /// <summary>
    /// Tells the Viewport if this parameter should currently be hidden.
    /// </summary>
    public bool Hidden { get; set; }

    /// <summary>
    /// Whether or not this parameter contributes to the Viewport.
    /// </summary>
    public bool IsPreviewCapable => true;

    /// <summary>
    /// Gets a clipping box for the preview.
    /// </summary>
    public BoundingBox ClippingBox => Preview_ComputeClippingBox();

    /// <summary>
    /// Assuming the parameter is hidden, this method will not be called.
    /// </summary>
    /// <param name="args">
    /// A pipeline object for efficient preview drawing.
    /// </param>
    public virtual void DrawViewportMeshes(IGH_PreviewArgs args) {
        // Default preview draws meshes; subclasses override this to draw nothing when they have no
        // surface to show.
        Preview_DrawMeshes(args);
    }

    /// <summary>
    /// Assuming the parameter is hidden, this method will not be called.
    /// </summary>
    /// <param name="args">
    /// A pipeline object for efficient preview drawing.
    /// </param>
    public virtual void DrawViewportWires(IGH_PreviewArgs args) {
        // Default wire preview; CSArcParam, CSEdgeParam and CSLineParam keep this behaviour and
        // only drop meshes.
        Preview_DrawWires(args);
    }
}
