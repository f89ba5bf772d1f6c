/*
 * Defines reinforced-concrete section macros that keep their dimensions, in millimetres, in fixed
 * slots of the inherited Data array and describe each slot with a MacroParam attribute. The
 * circular column, rectangular column and RCRectangular macros also generate an outline centred on
 * the origin and build a Section from themselves. To build, they fill a
 * Section.DeserializationProxy, then either deserialize a new Section or reload a given one, store
 * it in the macro's Section property, and create a SectionItem for each outline polygon.
 * RectangularLegacy only exposes its three stored dimensions.
 */
using System.Collections.Generic;
using System.Linq;
using NorroRex.ModelObjects.Sections;
using DalraVan.Constants;
using DalraVan.CsMath;
using DalraVan.ModelObjects.Geometry;
using DalraVan.ModelObjects.Material;
using DalraVan.Serialization.Errors;
using DalraVan.Util.Other;

namespace DalraVan.ModelObjects.Sections.RCMacro
{
    [Macro(SectionMacroCode.eReinforcedColumnCircle_804, "ColumnC", "ReinforcedConcreteColumnCircular", "Reinforced concrete circular column section")]
    public sealed class ColumnCircular : SectionMacro, IOutLineGenerator, IRCSelfBuild
    {
        /// <summary>
        /// Passes a one-slot array for the diameter, and the Diameter setter writes the value into
        /// Data[0]. The parameterless overload supplies 400.
        /// </summary>
        public ColumnCircular(float D = 400) : base(SectionMacroCode.eReinforcedColumnCircle_804, new float[1], 0)
        {
            Diameter = D;
        }

        public ColumnCircular() : this(400) { }

        /// <summary>
        /// Applies no default diameter; the value is left to the base constructor's handling of the
        /// proxy.
        /// </summary>
        internal ColumnCircular(SectionMacroProxy proxy) : base(proxy, 0)
        {
        }

        [MacroParam("D", "Diameter", "Diameter", "mm", 400, 31)]
        public float Diameter
        {
            get { return Data[0]; }
            set { Data[0] = value; }
        }

        /// <summary>
        /// Draws a full-turn arc of radius Diameter/2 in the global XY plane, so D = 400 gives a
        /// circle of radius 200 centred at the origin. Yield wraps the polygon to fit the sequence
        /// return type.
        /// </summary>
        public IEnumerable<Polygon> GenerateOutline()
        {
            return new Polygon(new Arc(Diameter / 2, 0, 2 * System.Math.PI, Plane.GlobalXY, true)).Yield();
        }

        /// <summary>
        /// Builds a new Section when toBeModified is null; otherwise it reloads toBeModified from
        /// the same proxy and reuses that instance. Either way the result is stored in Section
        /// before the outline items are created against it.
        /// </summary>
        public Section BuildSection(
            Concrete material, string name,
            AppliedElasticity appliedElasticity = AppliedElasticity.ElasticMod_Ecd, float elasticityEffParam = 2, Section toBeModified = null, string desc = "", string comment = "", string exportName = "", string origin = "API")
        {
            // Each build gets a fresh InstanceGuid and shares the macro's OwnerGuid. Parameters is
            // formatted with one decimal under the current culture, so 400 gives "diameter
            // 400.0.".
            var sectionProxy = new Section.DeserializationProxy()
            {
                InstanceGuid = System.Guid.NewGuid(),
                OwnerGuid = OwnerGuid,
                Material = material,
                Name = name,
                Desc = desc,
                Comment = comment,
                ExportName = exportName,
                Origin = origin,
                SecType = SectionType.Concrete,
                Parameters = $"diameter {Diameter:F1}."
            };
            if (toBeModified == null)
            {
                // The handler pairs the proxy with a SECTION description that has no dynamic
                // attributes and falls back to a BasicErrorHandler.
                var handler = new SpecificErrorHandler(sectionProxy, new Serialization.Desc.ObjDesc(Serialization.Desc.ObjectType.SECTION, new List<Serialization.Diff.DynamicDesc.DynamicAttrDesc>()), new BasicErrorHandler());
                Section = sectionProxy.Deserialize(handler);
            }
            else
            {
                toBeModified.ResetAndReloadFrom(sectionProxy, material);
                Section = toBeModified;
            }

            // Records the chosen elasticity mode and its parameter, which defaults to 2, against
            // the built section.
            CompositeParams _rcParams = new CompositeParams();
            _rcParams.Section = Section;
            _rcParams.AppliedElasticity = appliedElasticity;
            _rcParams.ElasticityEffParam = elasticityEffParam;
            var outline = this.GenerateOutline();
            // Creates one SectionItem per outline polygon, each with the section's material and
            // the macro's OwnerGuid.
            foreach (var pol in outline)
            {
                SectionItem sectItem = new SectionItem(Section, pol, material, OwnerGuid);
            }
            return Section;
        }

    }

    [Macro(SectionMacroCode.eReinforcedColumnRectangle_805, "ColumnC", "ReinforcedConcreteColumnCircular", "Reinforced concrete circular column section")]
    public sealed class ColumnRectangular : SectionMacro, IOutLineGenerator, IRCSelfBuild
    {
        /// <summary>
        /// Height goes to Data[0] and width to Data[1]. Data loaded through the proxy constructor
        /// is read back through the same indexes, so this order must stay fixed.
        /// </summary>
        public ColumnRectangular(float H = 500, float B = 250) : base(SectionMacroCode.eReinforcedColumnRectangle_805, new float[2], 0)
        {
            Height = H;
            Width = B;
        }

        public ColumnRectangular() : this(500, 250) { }

        internal ColumnRectangular(SectionMacroProxy proxy) : base(proxy, 0)
        {
        }

        [MacroParam("H", "Height", "Height", "mm", 500, 32)]
        public float Height
        {
            get { return Data[0]; }
            set { Data[0] = value; }
        }
        [MacroParam("B", "Width", "Width", "mm", 250, 45)]
        public float Width
        {
            get { return Data[1]; }
            set { Data[1] = value; }
        }

        /// <summary>
        /// Corners run top-left, bottom-left, bottom-right, top-right, a counterclockwise order
        /// around the origin. H = 500 and B = 250 give x from -125 to 125 and y from -250 to 250.
        /// </summary>
        public IEnumerable<Polygon> GenerateOutline()
        {
            return new Polygon(

                    GeometryTools.LineChainFromPoints(new List<Point3D>() {
                        new Point3D(-Width/2, Height/2, 0),
                        new Point3D(-Width/2, -Height/2, 0),
                        new Point3D(Width/2, -Height/2, 0),
                        new Point3D(Width/2, Height/2, 0)
                }, true)
                ).Yield();

        }

        /// <summary>
        /// Follows the same build flow as ColumnCircular.BuildSection; only the Parameters text
        /// differs, for example "height 500.0, Width: 250.0." for the defaults.
        /// </summary>
        public Section BuildSection(Concrete material, 
            string name, AppliedElasticity appliedElasticity = AppliedElasticity.ElasticMod_Ecd, float elasticityEffParam = 2, Section toBeModified = null, string desc = "", string comment = "", string exportName = "", string origin = "API")
        {
            var sectionProxy = new Section.DeserializationProxy()
            {
                InstanceGuid = System.Guid.NewGuid(),
                OwnerGuid = OwnerGuid,
                Material = material,
                Name = name,
                Desc = desc,
                Comment = comment,
                ExportName = exportName,
                Origin = origin,
                SecType = SectionType.Concrete,
                Parameters = $"height {Height:F1}, Width: {Width:F1}."
            };
            if (toBeModified == null)
            {
                var handler = new SpecificErrorHandler(sectionProxy, new Serialization.Desc.ObjDesc(Serialization.Desc.ObjectType.SECTION, new List<Serialization.Diff.DynamicDesc.DynamicAttrDesc>()), new BasicErrorHandler());
                Section = sectionProxy.Deserialize(handler);
            }
            else
            {
                toBeModified.ResetAndReloadFrom(sectionProxy, material);
                Section = toBeModified;
            }

            CompositeParams _rcParams = new CompositeParams();
            _rcParams.Section = Section;
            _rcParams.AppliedElasticity = appliedElasticity;
            _rcParams.ElasticityEffParam = elasticityEffParam;
            var outline = this.GenerateOutline();
            foreach (var pol in outline)
            {
                SectionItem sectItem = new SectionItem(Section, pol, material, OwnerGuid);
            }
            return Section;
        }
    }

    [Macro(SectionMacroCode.eReinforcedRectangular_802, "RCRect", "ReinforcedConcreteRectangular", "Reinforced concrete rectangular section")]
    public sealed class RCRectangular : SectionMacro, IOutLineGenerator, IRCSelfBuild
    {
        /// <summary>
        /// Shares ColumnRectangular's two-slot layout: Height in Data[0], Width in Data[1], with
        /// defaults 500 and 250.
        /// </summary>
        public RCRectangular(float H = 500, float B = 250) : base(SectionMacroCode.eReinforcedRectangular_802, new float[2], 0)
        {
            Height = H;
            Width = B;
        }
        public RCRectangular() : this(500, 250) { }

        internal RCRectangular(SectionMacroProxy proxy) : base(proxy, 0)
        {
        }

        [MacroParam("H", "Height", "Height", "mm", 500, 37)]
        public float Height
        {
            get { return Data[0]; }
            set { Data[0] = value; }
        }
        [MacroParam("B", "Width", "Width", "mm", 250, 50)]
        public float Width
        {
            get { return Data[1]; }
            set { Data[1] = value; }
        }

        /// <summary>
        /// Produces the same centred rectangle as ColumnRectangular, so both macros give identical
        /// outlines for identical dimensions.
        /// </summary>
        public IEnumerable<Polygon> GenerateOutline()
        {
            return new Polygon(
                
                    GeometryTools.LineChainFromPoints(new List<Point3D>(){
                        new Point3D(-Width/2, Height/2, 0),
                        new Point3D(-Width/2, -Height/2, 0),
                        new Point3D(Width/2, -Height/2, 0),
                        new Point3D(Width/2, Height/2, 0)
                }, true)
                ).Yield();

        }

        /// <summary>
        /// Follows the same steps as the other builders and writes the same Parameters text as
        /// ColumnRectangular.
        /// </summary>
        public Section BuildSection(Concrete material, 
            string name, AppliedElasticity appliedElasticity = AppliedElasticity.ElasticMod_Ecd, float elasticityEffParam = 2, Section toBeModified = null, string desc = "", string comment = "", string exportName = "", string origin = "API")
        {
            var sectionProxy = new Section.DeserializationProxy()
            {
                InstanceGuid = System.Guid.NewGuid(),
                OwnerGuid = OwnerGuid,
                Material = material,
                Name = name,
                Desc = desc,
                Comment = comment,
                ExportName = exportName,
                Origin = origin,
                SecType = SectionType.Concrete,
                Parameters = $"height {Height:F1}, Width: {Width:F1}."
            };
            if (toBeModified == null)
            {
                var handler = new SpecificErrorHandler(sectionProxy, new Serialization.Desc.ObjDesc(Serialization.Desc.ObjectType.SECTION, new List<Serialization.Diff.DynamicDesc.DynamicAttrDesc>()), new BasicErrorHandler());
                Section = sectionProxy.Deserialize(handler);
            }
            else
            {
                toBeModified.ResetAndReloadFrom(sectionProxy, material);
                Section = toBeModified;
            }

            CompositeParams _rcParams = new CompositeParams();
            _rcParams.Section = Section;
            _rcParams.AppliedElasticity = appliedElasticity;
            _rcParams.ElasticityEffParam = elasticityEffParam;
            var outline = this.GenerateOutline();
            foreach (var pol in outline)
            {
                SectionItem sectItem = new SectionItem(Section, pol, material, OwnerGuid);
            }
            return Section;
        }
    }

    /// <summary>
    /// Legacy, bit it may still used for references. There are still regressions about this macro.
    /// </summary>
    [Macro(SectionMacroCode.eRectangular_406, "RectLegacy", "ReinforcedRectangularLoegacy", "Legacy reinforced concrete rectangular section. Still used for design results.", true)]
    public sealed class RectangularLegacy : SectionMacro
    {
        /// <summary>
        /// Three slots: height, width and cover a.
        /// </summary>
        public RectangularLegacy(float H = 500, float B = 250) : base(SectionMacroCode.eRectangular_406, new float[3], 0)
        {
            // Only height and width are assigned here; CoverA, in the third slot, is not set by
            // this constructor. No outline or build method is defined for this macro.
            Height = H;
            Width = B;
        }
        public RectangularLegacy() : this(500, 250) { }

        internal RectangularLegacy(SectionMacroProxy proxy) : base(proxy, 0)
        {
        }

        [MacroParam("H", "Height", "Height", "mm", 500, 27)]
        public float Height
        {
            get { return Data[0]; }
            set { Data[0] = value; }
        }
        [MacroParam("B", "Width", "Width", "mm", 250, 40)]
        public float Width
        {
            get { return Data[1]; }
            set { Data[1] = value; }
        }
        [MacroParam("a", "Cover-a", "Concrete cover from the sides", "mm", 20, 53)]
        public float CoverA
        {
            get { return Data[2]; }
            set { Data[2] = value; }
        }
    }
}
