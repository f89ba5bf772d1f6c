/*
 * Builds a support model from Grasshopper inputs and outputs it wrapped in a SupportType. The
 * model holds a support geometry type, seven stiffness values and a compression-only flag.
 * RegisterInputParams fixes the input order, and SolveInstanceDerived reads the inputs back by an
 * incrementing index, so the two must change together. Negative stiffness inputs are stored as
 * positive infinity. If ownedCSObjects still holds an object at modifyIndex, that object is
 * updated in place instead of a new one being built.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Pangolin.Components.General;
using Pangolin.DataTypes;
using Pangolin.Parameters;
using Pangolin.Properties;
using Pangolin.Util;
using Rhino.Geometry;
using Rhino.Geometry.Collections;
using DalraVan.ModelObjects.Structural;
using DalraVan.Constants;
using System;
using System.Drawing;
using System.Linq;

namespace Pangolin.Components
{
    public class SupportComponent : CSObjectCreatorComponent<Support>
    {
        /// <summary>
        /// Input slot of the support type enum, set while inputs are registered. Because Name takes
        /// slot 0, this is always 1.
        /// </summary>
        int supportTypeParamIndex;

        public SupportComponent() : base(Resources.Strings.Struct.Support.SupportComponent_Name, Resources.Strings.Struct.Support.SupportNick, Resources.Strings.Struct.Support.SupportComponent_Desc, "Pangolin", "04 | Structural") { }
        public override Guid ComponentGuid => new Guid("ea1e37e9-d5e6-4347-8664-d17e38e56651");
        protected override Bitmap Icon => Properties.Resources.SupportComponent;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // index tracks the slot each input lands on. Only the enum input needs it to get its
            // position; the number inputs take their slots by order alone.
            int index = 0;
            pManager.AddTextParameter("Name", "N", "Name of the support type", GH_ParamAccess.item, "Custom support");
            index++;
            supportTypeParamIndex = index;
            AddEnumParam<eSupportType>(pManager, index, "SupportType", "ST", "Geometric Type of the support, eg.: point (0), edge (1) or surface (2).", GH_ParamAccess.item, eSupportType.SupportPoint);
            index++;
            // Each stiffness defaults to -1, so an unconnected input gives a fixed direction once
            // SolveInstanceDerived turns negatives into positive infinity.
            pManager.AddNumberParameter("X [kN/mm]", "X", "Stiffnes X, measured in kN/mm. A negative value means this direction is Fix, a value of 0 means it is Free, and any positive value makes it semi-rigid.", GH_ParamAccess.item, -1);
            pManager.AddNumberParameter("Y [kN/mm]", "Y", "Stiffnes Y, measured in kN/mm. A negative value means this direction is Fix, a value of 0 means it is Free, and any positive value makes it semi-rigid.", GH_ParamAccess.item, -1);
            pManager.AddNumberParameter("Z [kN/mm]", "Z", "Stiffnes Z, measured in kN/mm. A negative value means this direction is Fix, a value of 0 means it is Free, and any positive value makes it semi-rigid.", GH_ParamAccess.item, -1);
            pManager.AddNumberParameter("XX [kNm/rad]", "XX", "Stiffnes XX (around X axis), measured in kNm/rad. A negative value means this direction is Fix, a value of 0 means it is Free, and any positive value makes it semi-rigid.", GH_ParamAccess.item, -1);
            pManager.AddNumberParameter("YY [kNm/rad]", "YY", "Stiffnes YY (around Y axis), measured in kNm/rad. A negative value means this direction is Fix, a value of 0 means it is Free, and any positive value makes it semi-rigid.", GH_ParamAccess.item, -1);
            pManager.AddNumberParameter("ZZ [kNm/rad]", "ZZ", "Stiffnes ZZ (around Z axis), measured in kNm/rad. A negative value means this direction is Fix, a value of 0 means it is Free, and any positive value makes it semi-rigid.", GH_ParamAccess.item, -1);
            pManager.AddNumberParameter("W [kNm2/(rad/m)", "W", "Stiffnes W (warping), measured in kNm2/(rad/m). A negative value means this direction is Fix, a value of 0 means it is Free, and any positive value makes it semi-rigid.", GH_ParamAccess.item, -1);
            // Slot 9, read last. When true, it overrides the Z release type on the output.
            pManager.AddBooleanParameter("Compression-only in Z", "CO", "True means the support in Z direction is compression-only.", GH_ParamAccess.item, false);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // The single output slot 0 carries the SupportType wrapper that SolveInstanceDerived
            // returns.
            pManager.AddParameter(new CSSupportParam(), Resources.Strings.Struct.Support.SupportName, Resources.Strings.Struct.Support.SupportNick, "The created NorroRex support type.", GH_ParamAccess.item);
        }

        protected override GH_Goo<Support> SolveInstanceDerived(IGH_DataAccess DA)
        {
            int index = 0;
            string name = null;
            eSupportType type = eSupportType.SupportPoint;
            double XTranslation = 0, YTranslation = 0, ZTranslation = 0, XRotation = 0, YRotation = 0, ZRotation = 0, WWarping = 0;
            bool CompressionOnly = false;
            // Reads the inputs in registration order, with index++ after each read to keep slot
            // numbers in step. Any failed read returns null, so no support is made for this
            // iteration.
            if (!DA.GetData(index++, ref name)) return null;
            if (!GetEnumParam(index++, out type, DA, "SupportType, ST")) return null;
            if (!DA.GetData(index++, ref XTranslation)) return null;
            if (!DA.GetData(index++, ref YTranslation)) return null;
            if (!DA.GetData(index++, ref ZTranslation)) return null;
            if (!DA.GetData(index++, ref XRotation)) return null;
            if (!DA.GetData(index++, ref YRotation)) return null;
            if (!DA.GetData(index++, ref ZRotation)) return null;
            if (!DA.GetData(index++, ref WWarping)) return null;
            if (!DA.GetData(index++, ref CompressionOnly)) return null;

            // A negative value means fixed and is stored as positive infinity, while zero (free)
            // and positive (semi-rigid) values pass through unchanged. For example, -1 becomes
            // infinity, 0 stays 0 and 12.5 stays 12.5 kN/mm.
            XTranslation = XTranslation < 0 ? double.PositiveInfinity : XTranslation;
            YTranslation = YTranslation < 0 ? double.PositiveInfinity : YTranslation;
            ZTranslation = ZTranslation < 0 ? double.PositiveInfinity : ZTranslation;
            XRotation = XRotation < 0 ? double.PositiveInfinity : XRotation;
            YRotation = YRotation < 0 ? double.PositiveInfinity : YRotation;
            ZRotation = ZRotation < 0 ? double.PositiveInfinity : ZRotation;
            WWarping = WWarping < 0 ? double.PositiveInfinity : WWarping;

            Support output;
            // Reuse path: while the owned list still has an object at modifyIndex, that object is
            // updated in place and modifyIndex advances by one. Successive iterations therefore
            // take successive owned objects.
            if (modifyIndex < ownedCSObjects.Count)
            {
                // The reused slot must belong to this component instance. A mismatch throws rather
                // than overwriting an object owned by something else.
                if (ownedCSObjects[modifyIndex].OwnerGuid != InstanceGuid) throw new Exception("Component instance-object owner object GUID mismatch!");
                output = (Support)ownedCSObjects[modifyIndex++];
                output.Name = name;
                output.SupportType = type;
                output.X = XTranslation;
                output.Y = YTranslation;
                output.Z = ZTranslation;
                output.XX = XRotation;
                output.YY = YRotation;
                output.ZZ = ZRotation;
                output.W = WWarping;
            }
            else output = new Support(name, type, XTranslation, YTranslation, ZTranslation, XRotation, YRotation, ZRotation, WWarping);
            // Only ever sets compression-only; when false, Z_type follows the Z stiffness set
            // above, on a reused object too.
            if (CompressionOnly) output.Z_type = eReleaseType.ContactNegative;
            // Wraps the support for the CSSupportParam output.
            return new SupportType(output);
        }
    }
}
