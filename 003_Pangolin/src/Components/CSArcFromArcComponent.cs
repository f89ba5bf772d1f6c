/*
 * Converts a Rhino arc from one input into the plug-in's own Arc model object and wraps it for
 * output. Each solve either updates an owned Arc in place, picked by modifyIndex and then advanced
 * past it, or builds a new one tagged with this component's InstanceGuid once the owned list is
 * used up.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Pangolin.Components.General;
using Pangolin.DataTypes;
using Pangolin.Parameters;
using Pangolin.Properties;
using Pangolin.Util;
using DalraVan.Constants;
using DalraVan.CsMath;
using DalraVan.ModelObjects.Geometry;
using ModelObject = DalraVan.ModelObjects.General.ModelObject;
using Arc = DalraVan.ModelObjects.Geometry.Arc;
using ArcStrings = Pangolin.Resources.Strings.Geometry.Arc;

namespace Pangolin.Components
{
    public class CSArcFromArcComponent : BaseCSLayeredComponent<Arc>
    {
        protected override Bitmap Icon => Properties.Resources.ArcfromArcComponent;
        public override Guid ComponentGuid => new("8813b4d2-ca24-4b99-909a-4030c35c1493");
        
        public CSArcFromArcComponent()
            : base(
                ArcStrings.ArcFromArcComponent_Name,
                ArcStrings.Arc_Nick,
                ArcStrings.ArcFromRhinoComponent_Description,
                "Pangolin",
                "01 | Geometry") { }

        protected override void RegisterInputParamsDerived(GH_InputParamManager pManager, int nextIndex)
        {
            pManager.AddArcParameter("Arc", "A", "Standard Rhino arc", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            var csArcParam = new CSArcParam();
            pManager.AddParameter(csArcParam, ArcStrings.Arc_Name, ArcStrings.Arc_Nick, ArcStrings.Arc_Description, GH_ParamAccess.item);
        }

        protected override GH_Goo<Arc> SolveInstanceLayeredDerived(IGH_DataAccess DA, int nextInput)
        {
            Rhino.Geometry.Arc arc = new Rhino.Geometry.Arc();
            
            // A missing arc input returns null, so nothing is produced for that solve.
            if (!DA.GetData(nextInput++, ref arc))
                return null;

            Arc res;
            bool isReinforcing = false;

            if (modifyIndex < ownedCSObjects.Count)
            {
                res = (Arc)ownedCSObjects[modifyIndex++];
                // Rhino arc angles are radians measured in the arc's own plane, so they are copied
                // as they are into the radian properties alongside the converted plane.
                res.Plane = Adapter.PlaneToPlane(arc.Plane);
                res.Radius = arc.Radius;
                res.EndAngleRad = arc.EndAngle;
                res.StartAngleRad = arc.StartAngle;
                // A Rhino arc runs from its start angle to its end angle counterclockwise about
                // the plane normal, so the reused object is marked as not clockwise.
                res.Clockwise = eBool.FALSE;

                res.SetOwnerGuid(InstanceGuid, true);
            }
            else
            {
                res = new Arc(arc.Radius, arc.StartAngle, arc.EndAngle, Adapter.PlaneToPlane(arc.Plane), InstanceGuid, isReinforcing);
            }
            return new CSArcType(res);
        }
    }
}
