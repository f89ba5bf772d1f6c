/*
 * Turns seven Grasshopper inputs into a SecDraft_EdgeStiffener wrapped for the EdgeStiffenerParam
 * output: a fold type, plus a length, angle and radius for each of up to two folds.
 * RegisterInputParams fixes the input order, and SolveInstance reads the inputs back by a running
 * index, so the two lists must stay in step. Any input that fails to read ends the solve with no
 * output. Otherwise the type picks which constructor receives the values, each narrowed from
 * double to float.
 */
using System;
using Grasshopper.Kernel;
using Pangolin.Components.General;
using Pangolin.DataTypes;
using Pangolin.DataTypes.Structure;
using Pangolin.Parameters.Structure;
using Pangolin.Util;
using Pangolin.Properties;
using static Pangolin.Resources.Strings.Struct.EdgeStiffener;
using DalraVan.Constants;
using DalraVan.ModelObjects.Sections;

namespace Pangolin.Components
{
    /// <summary>
    /// Grasshopper component that builds a single or double folded edge stiffener; the output only
    /// travels to NorroRex as part of a section.
    /// </summary>
    public class EdgeStiffenerComponent : CSComponent
    {
        public EdgeStiffenerComponent() : base(EdgeStiffenerComponent_Name, EdgeStiffenerNick, EdgeStiffenerComponent_Desc, "Pangolin", "03 | Section"){ }

        public override Guid ComponentGuid => new Guid("9a705e33-2efb-4c8e-aa63-22331fc697fa");
        protected override System.Drawing.Bitmap Icon => Properties.Resources.EdgeStiffenerComponent;

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // index is passed to AddEnumParam as the slot for the type input. The number
            // parameters that follow take slots 1 to 6 in call order, matching the reads in
            // SolveInstance.
            int index = 0;
            AddEnumParam<EdgeStiffnerType>(pManager, index, "Type", "T", "Single or double folded edge stiffener type specification.", GH_ParamAccess.item, EdgeStiffnerType.Stiffener_Edge_OneFolding); index++;
            pManager.AddNumberParameter("B1 [mm]", "B1", "Length of the first fold in mm-s.", GH_ParamAccess.item, 20.0); index = index + 1;
            pManager.AddNumberParameter("Angle1 [deg]", "A1", "Angle of the first fold in degrees.", GH_ParamAccess.item, 90.0); index = index + 1;
            pManager.AddNumberParameter("R1 [mm]", "R1", "Radius of the first fold in mm-s.", GH_ParamAccess.item, 4.0); index = index + 1;
            // B2, A2 and R2 are still required inputs for the one-folding type; they carry defaults so
            // they are always present, but their values are then ignored.
            pManager.AddNumberParameter("B2 [mm]", "B2", "Length of the second fold in mm-s. Note: only relevant if Type is set to double folded.", GH_ParamAccess.item, 20.0); index = index + 1;
            pManager.AddNumberParameter("Angle2 [deg]", "A2", "Angle of the second fold in degrees. Note: only relevant if Type is set to double folded.", GH_ParamAccess.item, 90.0); index = index + 1;
            pManager.AddNumberParameter("R2 [mm]", "R2", "Radius of the second fold in mm-s. Note: only relevant if Type is set to double folded.", GH_ParamAccess.item, 4.0); index = index + 1;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            // This is the single output, at slot 0; both successful switch branches write there.
            pManager.AddParameter(new EdgeStiffenerParam(), EdgeStiffenerNick, "S", "The created NorroRex edge stiffener. Note: you can not send this object directly to NorroRex, it will be sent automatically as part of a section if any.", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            int index = 0;

            //input
            EdgeStiffnerType edgeStiffnerType = EdgeStiffnerType.Stiffener_Edge_OneFolding;

            // These zeros are overwritten by DA.GetData and are never used if a read fails, since
            // the method returns at once.
            double b1 = 0.0, a1 = 0.0, r1 = 0.0, b2 = 0.0, a2 = 0.0, r2 = 0.0;

            // A false result from GetEnumParam ends the solve before any number is read, leaving
            // the output empty.
            if (!GetEnumParam(index, out edgeStiffnerType, DA, "Type, T")) { return; } index++;

            if (!DA.GetData(index, ref b1)) { return; } index++;
            if (!DA.GetData(index, ref a1)) { return; } index++;
            if (!DA.GetData(index, ref r1)) { return; } index++;
            // B2, A2 and R2 are read even for the one-folding type, so a failed read on any of
            // them also blocks a one-folding stiffener.
            if (!DA.GetData(index, ref b2)) { return; } index++;
            if (!DA.GetData(index, ref a2)) { return; } index++;
            if (!DA.GetData(index, ref r2)) { return; } index++;

            SecDraft_EdgeStiffener es;

            switch (edgeStiffnerType)
            {
                case EdgeStiffnerType.Stiffener_Edge_TwoFoldings:
                    // All six values are passed, narrowed to float; for example, the defaults 20,
                    // 90, 4, 20, 90, 4 become (20f, 90f, 4f, 20f, 90f, 4f).
                    es = new SecDraft_EdgeStiffener((float)b1, (float)a1, (float)r1, (float)b2, (float)a2, (float)r2);
                    DA.SetData(0, new EdgeStiffenerType(es));
                    break;

                case EdgeStiffnerType.Stiffener_Edge_OneFolding:
                    // Only the first fold's values are passed; b2, a2 and r2 are read but dropped
                    // here.
                    es = new SecDraft_EdgeStiffener((float)b1, (float)a1, (float)r1);
                    DA.SetData(0, new EdgeStiffenerType(es));
                    break;
                // Only reached if the enum input yields a value outside the one- and two-folding types; the
                // output is then left empty.
                default:
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: unexpected error, edgeStiffnerType was not recognized");
                    break;
            }
        }
    }
}
