/*
 * Gives model object types a fixed numeric rank and wraps sections for display in Grasshopper.
 * GetPriority looks up a type in a static table and ranks any type missing from it after every
 * listed one. SectionGrasshopperProxy copies a Section through its base constructor and keeps the
 * source section. It exposes three views of that section: its geometry as Grasshopper surfaces,
 * one parameter string per macro found through eOwnedBy back-references, and its name and type
 * fields as key=value text. Each view is rebuilt on every property read, so nothing is cached
 * between calls.
 */
using System;

using DalraVan.Serialization.SerializationAtrributes;
using DalraVan.ModelObjects.Structural;

using DalraVan.ModelObjects.Geometry;
using DalraVan.ModelObjects.Load;
using System.Collections.Generic;
using DalraVan.ModelObjects.Material;
using DalraVan.ModelObjects.Sections;
using DalraVan.ModelObjects.General.Portions;
using static DalraVan.ModelObjects.Load.LoadGroupData;
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.Result;
using Grasshopper.Kernel.Types;
using Pangolin.DataTypes;
using Rhino.Geometry;
using DalraVan.ModelObjects.Calculation.Analysis;
using NorroRex.ModelObjects.Sections;
using Line = DalraVan.ModelObjects.Geometry.Line;
using Arc = DalraVan.ModelObjects.Geometry.Arc;

namespace Pangolin.Components.Deconstruct
{
    public static class ModelObjectPriority
    {
        /// <summary>
        /// The lookup matches the exact Type only, so a subclass of a listed type that is not
        /// itself listed gets the fallback rank, not its base type's rank.
        /// </summary>
        public static int GetPriority(this Type type)
        {
            if (!Priorities.ContainsKey(type))
            {
                // An unlisted type gets the table size, which is 56 for the 56 entries, one above
                // the highest listed rank of 55. For example, typeof(Beam) gives 0, while
                // typeof(string) gives 56 and so ranks after every listed type.
                return Priorities.Count;
            }
            return Priorities[type];
        }
        /// <summary>
        /// Ranks run from 0 to 55, each used once, so no two listed types tie.
        /// </summary>
        private static readonly Dictionary<Type, int> Priorities = new Dictionary<Type, int> {
             { typeof(Beam), 0 },
             { typeof(Node), 1 },
             { typeof(Line), 2 },
             { typeof(Arc), 3 },
             { typeof(Polygon), 4 },
             { typeof(ISteel), 5 },
             { typeof(Steel), 6 },
             { typeof(Concrete), 7 },
             { typeof(Section), 8 },
             { typeof(SecDraft_EdgeStiffener), 9 },
             { typeof(SecDraft_IntermediateStiffener), 10 },
             { typeof(Release), 11 },
             { typeof(Link), 12 },
             { typeof(Support), 13 },
             { typeof(SupportPoint), 14 },
             { typeof(SupportEdge), 15 },
             { typeof(SupportPlate), 16 },
             { typeof(HaunchedMember), 17 },
             { typeof(TaperedMember), 18 },
             { typeof(Plate), 19 },
             { typeof(Diaphragm), 20 },
             { typeof(RigidBody), 21 },
             { typeof(NodeLoad), 22 },
             { typeof(LineLoad), 23 },
             { typeof(UniformSurfaceLoad), 24 },
             { typeof(LinearSurfaceLoad), 25 },
             { typeof(LoadTransferSurface), 26 },
             { typeof(PrescribedDisplacement), 27 },
             { typeof(Pretension), 28 },
             { typeof(Elongation), 29 },
             { typeof(BeamThermal), 30 },
             { typeof(PlateThermal), 31 },
             { typeof(Permanent), 32 },
             { typeof(Variable), 33 },
             { typeof(Meteorological), 34 },
             { typeof(Wind), 35 },
             { typeof(Snow), 36 },
             { typeof(AccidentalSnow), 37 },
             { typeof(Accidental), 38 },
             { typeof(Crane), 39 },
             { typeof(Fire), 40 },
             { typeof(LoadCase), 41 },
             { typeof(LoadCombination), 42 },
             { typeof(Layer), 43 },
             { typeof(ModelPortion), 44 },
             { typeof(PortionFolder), 45 },
             { typeof(StructuralGroup), 46 },
             { typeof(DisplacementResult), 47 },
             { typeof(GlobalSettingsObject), 48 },
             { typeof(ISurfaceLoadBearing), 49 },
             { typeof(IEdge), 50 },
             { typeof(IStructuralObject), 51 },
             { typeof(ModelObject), 52 },
             { typeof(Style), 53 },
             { typeof(CoordinateSystem), 54 },
             { typeof(ResultSettings),55 },
        };
    }
    [DontSerialize]
    public class SectionGrasshopperProxy : Section
    {
        /// <summary>
        /// The wrapped section is kept separately from the copied base so that the views below read
        /// the source object and its back-references.
        /// </summary>
        private Section Section { get; set; }

        public SectionGrasshopperProxy(Section section)
            : base(section)
        {
            Section = section;
        }

        /// <summary>
        /// Each read builds a new list, so repeated reads redo the geometry work.
        /// </summary>
        public List<GH_Surface> Surfaces
        {
            get
            {
                return GetSurfaces();
            }
        }

        private List<GH_Surface> GetSurfaces()
        {
            var surfaces = new List<GH_Surface>();

            // Breps come from a SectionType built on the stored section, and each one is wrapped
            // as a surface in the order it is returned.
            SectionType type = new SectionType(Section);
            var breps = type.GetBreps();

            foreach(Brep brep in breps)
            {
                surfaces.Add(new GH_Surface(brep));
            }

            return surfaces;
        }

        public List<string> ParametersForGrasshopperProxy
        {
            get
            {
                List<string> items = new List<string>();

                // Collects the SectionMacro objects that hold an eOwnedBy back-reference to this
                // section. There is one string per macro, and an empty list if there are none.
                var macros = Section.GetBackRefHoldersWhere<SectionMacro>(eReferenceType.eOwnedBy);

                foreach (SectionMacro macro in macros)
                {
                    // Parameters are labelled by their MacroParamAttribute name.
                    items.Add(SectionMacroParameterHelper.GetParametersString(
                        macro,
                        x => x.MacroParamAttribute.Name));
                }

                return items;
            }
        }

        public List<string> Attributes
        {
            get
            {
                return GetAttributes();
            }
        }

        private List<string> GetAttributes()
        {

            // Four entries come back in fixed order. A null field concatenates as empty text, so
            // "Name=" still appears.
            return new List<string>
            {
                "Name="+Section.Name,
                "SectionType="+Section.SectionType,
                "SubType="+Section.SubType,
                "Origin="+Section.Origin
            };
        }
    }
}
