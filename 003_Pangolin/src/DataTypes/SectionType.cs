/*
 * Wraps a cross-section as Grasshopper data and turns its section items into geometry. Each item's
 * polygon is wrapped in a CSPolygonType, which supplies outline and hole curves, bounds and
 * preview drawing. GetOutlineWithHoles gathers these curves, GetBreps turns them into planar
 * faces, and AreaMassProperties is computed from those faces. TranslationBySectionCorner combines
 * the centroid with a cached bounding box to give the offset from the centroid to a chosen anchor.
 * The exposed parameters read their properties from SectionGrasshopperProxy rather than from
 * Section.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Pangolin.Components.Deconstruct;
using Pangolin.DataTypes.General;
using Pangolin.Parameters;
using Pangolin.Parameters.Structure.Material;
using Pangolin.Util;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using DalraVan.Constants;
using DalraVan.ModelObjects.Sections;
using System;
using System.Collections.Generic;
using System.Reflection;
using SectionResource = Pangolin.Resources.Strings.Struct.Section;


namespace Pangolin.DataTypes
{
    public class SectionType : BaseCSType<Section>, IGH_PreviewData
    {
        #region Parameters
        /// <summary>
        /// Surfaces, Parameters and Attributes use list access; Material is a single item.
        /// </summary>
        public static IReadOnlyList<NorroRexPropertyParameter> Parameters()
        {
            var parameters = new List<NorroRexPropertyParameter>();

            parameters.Add(
                new NorroRexPropertyParameter(
                    typeof(SectionGrasshopperProxy).GetProperty(nameof(SectionGrasshopperProxy.Surfaces)),
                    new Param_Surface()
                    {
                        Name = SectionResource.Surfaces_Name,
                        NickName = SectionResource.Surfaces_NickName,
                        Description = SectionResource.Surfaces_Description,
                        Access = GH_ParamAccess.list,
                    }
                ));

            parameters.Add(
                new NorroRexPropertyParameter(
                    typeof(SectionGrasshopperProxy).GetProperty(nameof(SectionGrasshopperProxy.ParametersForGrasshopperProxy)),
                    new Param_String()
                    {
                        Name = SectionResource.Parameters_Name,
                        NickName = SectionResource.Parameters_NickName,
                        Description = SectionResource.Parameters_Description,
                        Access = GH_ParamAccess.list,
                    }
                ));

            parameters.Add(
                new NorroRexPropertyParameter(
                    typeof(SectionGrasshopperProxy).GetProperty(nameof(SectionGrasshopperProxy.Attributes)),
                    new Param_String()
                    {
                        Name = SectionResource.Attributes_Name,
                        NickName = SectionResource.Attributes_NickName,
                        Description = SectionResource.Attributes_Description,
                        Access = GH_ParamAccess.list,
                    }
                ));

            parameters.Add(
                new NorroRexPropertyParameter(
                    typeof(SectionGrasshopperProxy).GetProperty(nameof(SectionGrasshopperProxy.Material)),
                    new CSSteelParam()
                    {
                        Name = SectionResource.Material_Name,
                        NickName = SectionResource.Material_NickName,
                        Description = SectionResource.Material_Description,
                        Access = GH_ParamAccess.item,
                    }
                ));


            return parameters;
        }
        #endregion

        public SectionType() : base()
        {
            Value = null;
        }

        public SectionType(Section cSSection)
        {
            Value = cSSection;
        }

        public SectionType(SectionType source)
        {
            Value = source.Value;
        }

        public override IGH_Goo Duplicate()
        {
            return new SectionType(this);
        }

        /// <summary>
        /// Only a cast to Section is handled, and it hands over Value as is.
        /// </summary>
        protected override bool CastToDerived<Q>(ref Q target)
        {
            if (typeof(Q) == typeof(Section))
            {
                object obj = (Section)Value;
                target = (Q)obj;
                return true;
            }
            return false;
        }

        public override string TypeName => SectionResource.SectionNick;

        public override string TypeDescription => SectionResource.SectionName;

        public BoundingBox ClippingBox => Boundingbox;

        /// <summary>
        /// The box starts as a degenerate box at the origin, so the result always contains the
        /// origin even when no item does. It is then widened by one unit on every side. Example:
        /// one item spanning x 10..20 and y 10..30 gives 0..20 by 0..30, which becomes -1..21 by
        /// -1..31, and -1..1 in z. The box is recomputed on every read.
        /// </summary>
        public BoundingBox Boundingbox
        {
            get
            {
                var bb = new BoundingBox(0, 0, 0, 0, 0, 0);
                var backRefs = Value.GetBackRefHoldersWhere<SectionItem>();

                foreach (var sectionItem in backRefs)
                {
                    var p = new CSPolygonType(sectionItem.Polygon);
                    bb = BoundingBox.Union(bb, p.Boundingbox);
                }

                bb.Inflate(1);

                return bb;
            }
        }

        /// <summary>
        /// Recomputed on each read from freshly built faces.
        /// </summary>
        public AreaMassProperties AreaMassProperties => AreaMassProperties.Compute(GetBreps());

        /// <summary>
        /// All outlines and holes go into one flat list. CreatePlanarBreps, with tolerance 0.01,
        /// works out from the nesting of the closed curves which ones bound faces and which cut
        /// holes, so the outline-to-hole pairing is not passed on.
        /// </summary>
        public Brep[] GetBreps()
        {
            var curves = new List<Curve>();
            var shapes = GetOutlineWithHoles();
            foreach (var kvp in shapes)
            {
                curves.Add(kvp.Key.Value);
                foreach (var curve in kvp.Value)
                {
                    curves.Add(curve.Value);
                }
            }
            return Brep.CreatePlanarBreps(curves, 0.01);
        }

        /// <summary>
        /// Maps each item's outline curve to the list of its hole curves, one entry per section
        /// item.
        /// </summary>
        public Dictionary<GH_Curve, List<GH_Curve>> GetOutlineWithHoles()
        {
            var shapes = new Dictionary<GH_Curve, List<GH_Curve>>();

            var backRefs = Value.GetBackRefHoldersWhere<SectionItem>();

            foreach (var sectionItem in backRefs)
            {
                var p = new CSPolygonType(sectionItem.Polygon);
                shapes.Add(p.GetOutLineCurve(), p.GetHoleCurves());
            }

            return shapes;
        }

        public void DrawViewportWires(GH_PreviewWireArgs args)
        {
            // Items without a polygon are skipped; every other item draws through its own polygon
            // wrapper.
            var backRefs = Value.GetBackRefHoldersWhere<SectionItem>();

            foreach (var sectionItem in backRefs)
            {
                if (sectionItem.Polygon != null)
                {
                    var p = new CSPolygonType(sectionItem.Polygon);
                    p.DrawViewportWires(args);
                }
            }
        }
        public void DrawViewportMeshes(GH_PreviewMeshArgs args)
        {
            // Uses the same skipping rule as the wire preview, applied to shaded meshes.
            var backRefs = Value.GetBackRefHoldersWhere<SectionItem>();

            foreach (var sectionItem in backRefs)
            {
                if (sectionItem.Polygon != null)
                {
                    var p = new CSPolygonType(sectionItem.Polygon);
                    p.DrawViewportMeshes(args);
                }
            }
        }

        /// <summary>
        /// Returns, through eccX and eccY, the vector from the section's centroid to the anchor
        /// chosen by eEccType. C is the centroid itself. For the other codes, the first letter (B,
        /// M or T) selects min, centre or max Y of the box. The second letter (L, M or R) selects
        /// min, centre or max X.
        /// </summary>
        public void TranslationBySectionCorner(eEccType eEccType, out double eccX, out double eccY)
        {
            var areaMassProperties = GeometryCache.GetAreaMassProperty(Value);
            var boundingbox = GeometryCache.GetBoundingBox(Value);
            // The cached box is shrunk by one unit on each side before its corners are read.
            boundingbox.Inflate(-1);

            switch (eEccType)
            {
                case eEccType.EccType_C:
                    eccX = areaMassProperties.Centroid.X;
                    eccY = areaMassProperties.Centroid.Y;
                    break;

                case eEccType.EccType_BL:
                    eccX = boundingbox.Min.X;
                    eccY = boundingbox.Min.Y;
                    break;
                case eEccType.EccType_BM:
                    eccX = boundingbox.Center.X;
                    eccY = boundingbox.Min.Y;
                    break;
                case eEccType.EccType_BR:
                    eccX = boundingbox.Max.X;
                    eccY = boundingbox.Min.Y;
                    break;

                case eEccType.EccType_ML:
                    eccX = boundingbox.Min.X;
                    eccY = boundingbox.Center.Y;
                    break;
                case eEccType.EccType_MM:
                    eccX = boundingbox.Center.X;
                    eccY = boundingbox.Center.Y;
                    break;
                case eEccType.EccType_MR:
                    eccX = boundingbox.Max.X;
                    eccY = boundingbox.Center.Y;
                    break;

                case eEccType.EccType_TL:
                    eccX = boundingbox.Min.X;
                    eccY = boundingbox.Max.Y;
                    break;
                case eEccType.EccType_TM:
                    eccX = boundingbox.Center.X;
                    eccY = boundingbox.Max.Y;
                    break;
                case eEccType.EccType_TR:
                    eccX = boundingbox.Max.X;
                    eccY = boundingbox.Max.Y;
                    break;
                // Any other value throws rather than leaving the outputs unset.
                default:
                    throw new NotImplementedException("This eccentricity type is not implemented for preview generation: " + eEccType);
            }
            // Example: box 0..200 by 0..400 with centroid (100, 200). EccType_TR gives (200-100,
            // 400-200) = (100, 200), while EccType_C always gives (0, 0).
            eccX = eccX - areaMassProperties.Centroid.X;
            eccY = eccY - areaMassProperties.Centroid.Y;
        }
    }
}
