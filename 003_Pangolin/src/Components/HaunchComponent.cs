using Grasshopper.Kernel;
using Pangolin.Components.General;
using Pangolin.DataTypes;
using Pangolin.DataTypes.Structure;
using Pangolin.Parameters;
using Pangolin.Parameters.Structure;
using Pangolin.Parameters.Structure.Sections;
using Pangolin.Properties;
using static Pangolin.Resources.Strings.Struct.HaunchedMember;
using Pangolin.Util;
using DalraVan.Constants;
using DalraVan.ModelObjects.Sections;
using DalraVan.ModelObjects.Structural;
using System;
using System.Linq;
using NorroRex.ModelObjects.Sections;
using HaunchType = DalraVan.ModelObjects.Structural.HaunchType;

namespace Pangolin.Components
{
    public class HaunchComponent : CSComponent
    {
        public HaunchComponent() : base(HaunchComponent_Name, HaunchNick, HaunchComponent_Desc, "Pangolin", "04 | Structural") { }

        protected override System.Drawing.Bitmap Icon => Properties.Resources.HaunchedBeamComponent;
        public override Guid ComponentGuid => new Guid("82dcd93d-d423-495b-b2f4-1ab23988c964");

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            int index = 0;
            pManager.AddTextParameter("Name", "N", "Name of the Haunch", GH_ParamAccess.item, ""); index++;

            // Start and end height have no default, so the solve stops at their reads unless both
            // are supplied.
            pManager.AddNumberParameter("Start Height [mm]", "SH", "Height of the Haunch at the start", GH_ParamAccess.item); index++;
            pManager.AddNumberParameter("End Height [mm]", "EH", "Height of the Haunch at the end", GH_ParamAccess.item); index++;
            pManager.AddNumberParameter("Length [mm]", "L", "Length of the haunch.", GH_ParamAccess.item, 100); index++;
            pManager.AddNumberParameter("Start [mm]", "St", "Start positon of the haunch from the beam's start point.", GH_ParamAccess.item, 0); index++;
            AddEnumParam<DalraVan.Constants.Placement>(pManager, index, "Placement", "P", "Placement of the haunch on the beam, eg.: bottom, top, both.", GH_ParamAccess.item, DalraVan.Constants.Placement.Bottom); index++;
            pManager.AddBooleanParameter("Reverse", "R", "If true, the haunch if going from the beam's endpoint towards it's startpoint.", GH_ParamAccess.item, false); index++;
            // Optional is set through pManager[index], so index must equal this parameter's slot,
            // 7, at this point.
            pManager.AddParameter(new CSSectionParam(), "Section", "S", "Section to use for the haunch, if hot rolled", GH_ParamAccess.item); pManager[index].Optional = true; index++;
            // Defaults of 0 for Tw, Tf and W mark the welded values as absent, which the rolled
            // path requires.
            pManager.AddNumberParameter("Web Thickness [mm]", "Tw", "Thickness of the haunch web, if welded.", GH_ParamAccess.item, 0); index++;
            pManager.AddNumberParameter("Flange Thickness [mm]", "Tf", "Thickness of the haunch flange, if welded.", GH_ParamAccess.item, 0); index++;
            pManager.AddNumberParameter("Width [mm]", "W", "Width of the haunch flange, if welded.", GH_ParamAccess.item, 0); index++;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new HaunchedMemberParam(), HaunchNick, "H", "The created NorroRex haunch.", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            int index = 0;
            string name = null;
            Section section = null;
            DalraVan.Constants.Placement placement = DalraVan.Constants.Placement.Bottom;
            bool reverse = false;

            double startHeight = 0.0, endHeight = 0.0, length = 0.0, start = 0.0, webThickness = 0.0, flangeThickness = 0.0, width = 0.0;

            if (!DA.GetData(index, ref name)) { return; }
            index++;
            if (!DA.GetData(index, ref startHeight)) { return; }
            index++;
            if (!DA.GetData(index, ref endHeight)) { return; }
            index++;
            if (!DA.GetData(index, ref length)) { return; }
            index++;
            if (!DA.GetData(index, ref start)) { return; }
            index++;
            if (!GetEnumParam(index, out placement, DA, "Placement, P"))
            { return; }
            index++;
            if (!DA.GetData(index, ref reverse)) { return; }
            index++;
            // The return value is ignored: an empty optional Section leaves section null, which
            // selects the custom welded path below.
            DA.GetData(index, ref section);
            index++;
            if (!DA.GetData(index, ref webThickness)) { return; }
            index++;
            if (!DA.GetData(index, ref flangeThickness)) { return; }
            index++;
            if (!DA.GetData(index, ref width)) { return; }
            index++;

            // Starts as rolled and is switched to custom only when no section was given.
            HaunchType haunchType = HaunchType.HaunchRolled;

            if (section == null)
            {
                haunchType = HaunchType.HaunchCustom;
                // The zero check runs before the 0.25 check, so a missing value gets the either-or
                // message. For example, Tw=0 fails here, Tw=0.2 fails at the next check, and
                // Tw=0.3 passes both.
                if (webThickness <= 0 || flangeThickness <= 0 || width <= 0)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: Provide either a HotRolled I section, or greater than 0.25mm parameters for the welded haunch profile.");
                    return;
                }

                // A value of exactly 0.25 is also rejected, since the test uses <=.
                if (webThickness <= 0.25 || flangeThickness <= 0.25 || width <= 0.25)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: Parameters must be larger than 0.25 mm!");
                    return;
                }

                // The end height may not fall below the welded flange thickness: with Tf=10, EH=8
                // is rejected and EH=10 passes.
                if (endHeight < flangeThickness)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: End height must be larger or equal to flange thickness.");
                    return;
                }
            }
            else
            {
                // With a section given, any positive welded value is rejected, so the two ways of
                // describing the profile cannot be mixed.
                if (webThickness > 0 || flangeThickness > 0 || width > 0)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: Provide either a HotRolled I section, or Tf, Tw, W parameters for the welded haunch profile.");
                    return;
                }

                // The section's owning SectionMacro is found through its eOwnedBy back references.
                // SingleOrDefault throws if more than one is found; no owner, or one that is not
                // RolledIorH, gives null.
                RolledIorH section1 = section.GetBackRefHoldersWhere<SectionMacro>(DalraVan.ModelObjects.General.eReferenceType.eOwnedBy).SingleOrDefault() as RolledIorH;
                if (section1 == null)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: only RolledIorH sections can be used as a haunch.");
                    return;
                }

                // This is the same end-height rule as on the welded path, but it uses the rolled
                // section's own flange thickness.
                if (endHeight < section1.FlangeThickness)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: End height must be larger or equal to flange thickness.");
                    return;
                }
            }

            // Equal heights pass; only a start height below the end height is rejected. For
            // example, SH=300 with EH=300 passes, while SH=200 with EH=300 fails.
            if (startHeight < endHeight)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: Start height must be larger than end height.");
                return;
            }

            // This applies to both paths; the input default of 100 sits exactly at the allowed
            // minimum.
            if (length < 100.00)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: Haunch must be at least 100 mm long");
                return;
            }

            // Doubles are narrowed to float for the NorroRex haunched member.
            HaunchedMember hm = new HaunchedMember(name, null, section, (float)startHeight, (float)endHeight, haunchType, placement, reverse, (float)length, (float)webThickness, (float)flangeThickness, (float)width, (float)start);

            hm.SetOwnerGuid(InstanceGuid, false);

            DA.SetData(0, new HaunchedMemberType(hm));
        }
    }
}
