/*
 * Collects twelve inputs describing one or two intermediate stiffeners on a plate segment. It
 * passes them, with doubles narrowed to float, to a single SecDraft_IntermediateStiffener
 * constructor and wraps the result for the output. Registration order defines the slots that
 * SolveInstance reads back by a running index, so the two lists must change together. Every input
 * is read whatever the type or Doubled flag, and any failed read ends the solve with no output.
 * Nothing is validated or chosen by type here; all shape values go to the constructor.
 */
using System;
using Grasshopper.Kernel;
using Pangolin.Components.General;
using Pangolin.DataTypes;
using Pangolin.DataTypes.Structure;
using Pangolin.Parameters.Structure;
using Pangolin.Parameters.Structure.Sections;
using Pangolin.Properties;
using static Pangolin.Resources.Strings.Struct.IntermediateStiffener;
using Pangolin.Util;
using DalraVan.Constants;
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.Sections;

namespace Pangolin.Components
{
    /// <summary>
    /// Builds an intermediate stiffener for a cold-formed plate segment; the output only reaches
    /// NorroRex inside a section.
    /// </summary>
    public class IntermediateStiffenerComponent : CSComponent
    {
        public IntermediateStiffenerComponent() : base(IntermediateStiffenerComponent_Name, IntermediateStiffenerNick, IntermediateStiffenerComponent_Desc, "Pangolin", "03 | Section") {}

        public override Guid ComponentGuid => new Guid("b271cae4-5260-414c-a80a-61f8c47c9a61");
        protected override System.Drawing.Bitmap Icon => Properties.Resources.IntermedierStiffenerComponent;

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            int index = 0;
            // Each registration advances index, so the enum helpers receive slots that match the
            // order: type 0, plate side 6, position mode 7 and second plate side 11.
            AddEnumParam<IntermediateStiffnerType>(pManager, index, "Type", "T", "Rounded, triangle or plated intermediate stiffener type specification.", GH_ParamAccess.item, IntermediateStiffnerType.Stiffener_Inter_Rounded); index++;
            pManager.AddNumberParameter("L [mm]", "L", "Length of the intermediate stiffener, as measured along the stiffened plate segments axis, in mm-s.", GH_ParamAccess.item, 6.0); index = index + 1;
            pManager.AddNumberParameter("R [mm]", "R", "Radius of the stiffener, if rounded type, in mm-s.", GH_ParamAccess.item, 2.0); index = index + 1;
            pManager.AddNumberParameter("H [mm]", "H", "Height of the stiffener, in mm-s.", GH_ParamAccess.item, 6.0); index = index + 1;
            pManager.AddNumberParameter("D [mm]", "D", "Diameter of the stiffener, if rounded type, mm-s.", GH_ParamAccess.item, 6.0); index = index + 1;
            pManager.AddNumberParameter("Alpha [deg]", "A", "Angle of the plates if plated type, in degrees.", GH_ParamAccess.item, 15.0); index = index + 1;
            AddEnumParam<PlateSide>(pManager, index, "PlateSide", "PS", "Specifies which side of the plate the stiffener should face.", GH_ParamAccess.item, PlateSide.Center); index = index + 1;
            // With the default Relative, the default X of 0.5 puts the stiffener halfway along the
            // segment; otherwise X is read as millimetres.
            AddEnumParam<eEnd>(pManager, index, "PositionFrom", "PF", "Specifies how to interpret the following position value. Relative expects a value between 0.0 and 1.0, with 0 meaning at the start, 0.5 meaning halfway, etc. Otherwise in mm-s.", GH_ParamAccess.item, eEnd.Relative); index = index + 1;
            pManager.AddNumberParameter("X [mm or ratio]", "X", "Position of the stiffener's center along the stiffened plate segment's axis. The PositionFrom parameter specifies how to interpret the value.", GH_ParamAccess.item, 0.5); index = index + 1;
            pManager.AddBooleanParameter("Doubled", "Do", "Set to true, if you wish to create a double intermediate stiffener.", GH_ParamAccess.item, false); index = index + 1;
            // X2 is measured from the first stiffener, not from the segment start. With Relative
            // and X=0.5, the default X2 of 0.25 is an offset from that first center.
            pManager.AddNumberParameter("X2 [mm or ratio]", "X2", "Position of the optional second stiffener's center along the stiffened plate segment's axis if this is a double stiffener. The PositionFrom parameter specifies how to interpret the value, but this value always understood from the first stiffener, not from the segment point.", GH_ParamAccess.item, 0.25); index = index + 1;
            AddEnumParam<PlateSide>(pManager, index, "PlateSide2", "PS2", "Specifies which side of the plate the optional second stiffener should face, if this is a double stiffener.", GH_ParamAccess.item, PlateSide.Center); index = index + 1;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new IntermediateStiffenerParam(), IntermediateStiffenerNick, "S", "The created NorroRex intermediate stiffener. Note: you can not send this object directly to NorroRex, it will be sent automatically as part of a section if any.", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            int index = 0;

            //input
            double l = 0.0, r = 0.0, h = 0.0, d = 0.0, alpha = 0.0, x = 0.0, x2 = 0.0;
            // These initial values only satisfy definite assignment; GetEnumParam's out parameters
            // overwrite them.
            IntermediateStiffnerType intermediateStiffnerType = IntermediateStiffnerType.Stiffener_Inter_Rounded;

            eEnd eEnd = eEnd.Relative;

            PlateSide plateSide = PlateSide.Center, plateSide2 = PlateSide.Center;

            bool doubled = false;

            // The reads below must follow registration order: plate side (slot 6) comes before
            // position mode (slot 7), the reverse of the constructor's argument order.
            if (!GetEnumParam(index, out intermediateStiffnerType, DA, "Type, T")) { return; } index++;
            if (!DA.GetData(index, ref l)) { return; } index++;
            if (!DA.GetData(index, ref r)) { return; } index++;
            if (!DA.GetData(index, ref h)) { return; } index++;
            if (!DA.GetData(index, ref d)) { return; } index++;
            if (!DA.GetData(index, ref alpha)) { return; } index++;
            if (!GetEnumParam(index, out plateSide, DA, "PlateSide, PS")) { return; } index++;
            if (!GetEnumParam(index, out eEnd, DA, "PositionFrom, PF")) { return; } index++;
            if (!DA.GetData(index, ref x)) { return; } index++;
            // Doubled, X2 and PlateSide2 are read even when Doubled is false, so a failed read on
            // any of them also stops a single stiffener.
            if (!DA.GetData(index, ref doubled)) { return; } index++;
            if (!DA.GetData(index, ref x2)) { return; } index++;
            if (!GetEnumParam(index, out plateSide2, DA, "PlateSide2, PS2")) { return; } index++;

            // The arguments follow the constructor's own order, not the input order: position mode
            // and X lead, and r comes after alpha. Swapping two float arguments would still
            // compile but would describe different geometry.
            SecDraft_IntermediateStiffener istiff = new SecDraft_IntermediateStiffener(
                eEnd,
                (float) x,
                plateSide,
                intermediateStiffnerType,
                (float) d,
                (float) l,
                (float) h,
                (float) alpha,
                (float) r,
                doubled,
                (float) x2,
                plateSide2
                );

            // Only output slot 0 is written, and only when every read above succeeded.
            DA.SetData(0, new IntermediateStiffenerType(istiff));
        }
    }
}
