using Grasshopper.Kernel;
using System;
using System.Windows.Forms;

namespace Pangolin.Util
{
    /// <summary>
    /// Class responsible for appending overriden and custom menu items to Grasshopper document objects on right clicking.
    /// </summary>
    public class GlobalMenuItemContainer
    {
        #region Overriden fields
        /// <summary>
        /// Stores whether Rhino colors should be overridden by <see cref="Grasshopper"/> and <see cref="Pangolin"/>
        /// </summary>
        public static bool PreviewColorOverride { get; set; } = true;
        /// <summary>
        /// Stores whether <see cref="System.Drawing.Brushes"/> or <see cref="Rhino.Geometry"/> should be used to preview color. <see cref="Rhino.Geometry"/> if <see langword="true"/>.
        /// </summary>
        public static bool WireFrameRefLines { get; set; } = true;
        #endregion

        /// <summary>
        /// Stores global scaling factor.
        /// </summary>
        public static double GlobalScalingFactor { get; set; } = 1;

        #region Object fields
        /// <summary>
        /// This is how <see cref="Pangolin"/> interacts with Grasshopper. Sufficiently general to be used by additional components as well.
        /// </summary>
        private IGHDocumentRootAware DocumentObject { get; }
        /// <summary>
        /// Contains a reference to the underlying Grasshopper document.
        /// </summary>
        private GH_Document GH_Document => DocumentObject.GH_DocumentRoot;
        #endregion

        #region Events and event handlers
        /// <summary>
        /// Event handler function invokers.
        /// </summary>
        private event EventHandler OnToggleModifyClicked;
        private event EventHandler OnTogglePreviewColorClicked;
        private event EventHandler OnToggleWireFrameRefLines;

        /// <summary>
        /// The instance exists only to supply the click handlers; the menu items hold these
        /// delegates, so nothing else needs to keep a reference to it.
        /// </summary>
        private GlobalMenuItemContainer(IGHDocumentRootAware documentAware, ToolStripDropDown menu)
        {
            DocumentObject = documentAware;
            // The handlers are wrapped as EventHandler values because Menu_AppendItem takes a
            // delegate, not a method group bound later.
            OnToggleModifyClicked = a_ToggleModifyClicked;
            OnTogglePreviewColorClicked = a_OnTogglePreviewColorClicked;
            OnToggleWireFrameRefLines = a_OnToggleWireframeRefLinesClicked;

            // Overriden menu items
            // Initialization of IOController will require it to set the modify field, in a manner that is responsive to the backend methods.
            IOController.GetInstance(GH_Document);
            // GetInstance runs first so the document has a controller registered, and with it the
            // SolutionEnd hook, before any toggle can be used. The checked state shows the current
            // static value.
            GH_DocumentObject.Menu_AppendItem(menu, "Toggle modify mode (only overwrite attributes where possible)", OnToggleModifyClicked, true, IOController.Modify);
            // These flags are static, so the checked state and any toggle apply to every document
            // and component, not just the one right-clicked.
            GH_DocumentObject.Menu_AppendItem(menu, "Toggle preview color override with layer style", OnTogglePreviewColorClicked, true, PreviewColorOverride);
            GH_DocumentObject.Menu_AppendItem(menu, "Toggle wireframe preview only shows reference lines", OnToggleWireFrameRefLines, true, WireFrameRefLines);
        }
        /// <summary>
        /// A static version of the private constructor, so that the constructor's accessibiity is smaller but the usage of this class is simpler. <br/>
        /// The <see cref="docObject"/>'s <see cref="Menu_AppendGenericMenu"/> called with the private constructor inside.
        /// </summary>
        /// <param name="docObject">This is how <see cref="Pangolin"/> interacts with Grasshopper. Sufficiently general to be used by additional components as well.</param>
        /// <param name="menu"></param>
        public static void AppendCommonMenuItems(IGHDocumentRootAware docObject, ToolStripDropDown menu)
        {
            // The new instance is thrown away on purpose; the constructor does all the work of
            // adding the items.
            new GlobalMenuItemContainer(docObject, menu);
        }

        /// <summary>
        /// Toggles whether the <see langword="modify"/> mode is turned on or off. Sets <see cref="IOController.Modify"/> accordingly.
        /// </summary>
        public void a_ToggleModifyClicked(object sender, EventArgs e)
        {
            // Modify is static, so this toggle changes the send and delete behaviour for every
            // document's controller.
            IOController.Modify = !IOController.Modify;
        }
        public void a_OnTogglePreviewColorClicked(object sender, EventArgs e)
        {
            PreviewColorOverride = !PreviewColorOverride;
            // Redraw so the viewport picks up the new colour setting at once, without waiting for
            // a solution.
            new GH_PreviewUtil().Redraw();
        }

        public void a_OnToggleWireframeRefLinesClicked(object sender, EventArgs e)
        {
            WireFrameRefLines = !WireFrameRefLines;
            // Redraw is needed for the same reason: the preview reads this flag only when it
            // draws.
            new GH_PreviewUtil().Redraw();
        }
        #endregion
    }
}
