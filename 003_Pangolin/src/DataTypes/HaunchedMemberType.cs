/*
 * Wraps a haunched structural member as Grasshopper data and gives it a viewport preview mesh.
 * Setting Value drops the cached mesh, and MeshCache rebuilds it on first use through
 * CalculateMesh. CalculateMesh picks the rolled builder when the member's section has exactly one
 * RolledIorH back reference of the eOwnedBy kind, and the welded builder when the member has no
 * section. Both builders trace a web-and-flange contour in the start plane and again, with the end
 * height, in the plane at the member's length. They then join the two contours and centre the web
 * on x = 0. The drawing calls and both bounding boxes read MeshCache, and Parameters pairs the
 * member's editable properties with Grasshopper inputs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Pangolin.DataTypes.General;
using Pangolin.Parameters.EnumParameters;
using Pangolin.Parameters.Structure.Sections;
using Pangolin.Util;
using Rhino.Display;
using Rhino.Geometry;
using Rhino.Geometry.Collections;
using DalraVan.Constants;
using DalraVan.ModelObjects.Structural;
using UserT = DalraVan.ModelObjects.Structural.HaunchedMember;

namespace Pangolin.DataTypes
{
    public class HaunchedMemberType : BaseCSType<UserT>, IGH_PreviewData
    {
        /// <summary>
        /// Preview mesh for the current Value. Null means it has not been built yet.
        /// </summary>
        private Mesh _meshCache;

        public override UserT Value
        {
            get => base.Value;
            set
            {
                base.Value = value;
                // Clearing the cache here keeps the preview in step with a newly assigned member.
                // Without it, MeshCache would keep returning the previous geometry.
                _meshCache = null;
            }
        }
        public Mesh MeshCache
        {
            get
            {
                // Built once per value. CalculateMesh can return null for a rolled section without
                // exactly one matching back reference, so an empty mesh stands in for it then.
                if (_meshCache == null)
                {
                    _meshCache = CalculateMesh(Value) ?? new Mesh();
                    // The builders extrude along Z. This roll of -π/2 about world X turns the
                    // length direction onto world Y. It runs only inside the build branch, so the
                    // cached mesh is never turned twice.
                    _meshCache.Transform(Transform.RotationZYX(0, 0,-Math.PI / 2));
                }

                return _meshCache;
            }
        }

        #region Constructors

        /// <summary>
        /// Needed to pass as Generic for derived types
        /// </summary>
        public HaunchedMemberType()
        {
            Value = null;
        }

        public HaunchedMemberType(UserT haunch)
        {
            Value = haunch;
        }
        public HaunchedMemberType(HaunchedMemberType source)
        {
            // Takes the source's Value. The cached mesh is not carried over and is rebuilt on
            // first use.
            Value = source.Value;
        }

        #endregion

        #region Methods
        public override IGH_Goo Duplicate()
        {
            return new HaunchedMemberType(this);
        }
        public void DrawViewportWires(GH_PreviewWireArgs args)
        {
            // Both preview passes draw the same cached mesh, so the first of them pays for
            // building it.
            args.Pipeline.DrawMeshWires(MeshCache, args.Color);
        }
        public void DrawViewportMeshes(GH_PreviewMeshArgs args)
        {
            args.Pipeline.DrawMeshShaded(MeshCache, args.Material);
        }
        protected override bool CastToDerived<Q>(ref Q target)
        {
            // No conversion to any other type is offered.
            return false;
        }
        public override string TypeName => Resources.Strings.Struct.HaunchedMember.HaunchNick;

        public override string TypeDescription => Resources.Strings.Struct.HaunchedMember.HaunchName;

        /// <summary>
        /// Each editable HaunchedMember property is found by reflection through nameof and paired
        /// with a single-item Grasshopper input of matching kind. The list keeps the order of the
        /// Add calls: name, both heights, length, start, placement, reverse, section, then web
        /// thickness, flange thickness and width.
        /// </summary>
        public static IReadOnlyList<NorroRexPropertyParameter> Parameters()
        {
            var parameters = new List<NorroRexPropertyParameter>();
            parameters.Add(new NorroRexPropertyParameter(typeof(UserT).GetProperty(nameof(UserT.Name)),
                new Param_String()
                {
                    Name = Resources.Strings.Struct.HaunchedMember.Name_Name,
                    NickName = Resources.Strings.Struct.HaunchedMember.Name_NickName,
                    Description = Resources.Strings.Struct.HaunchedMember.Name_Description,
                    Access = GH_ParamAccess.item
                })
            );
            parameters.Add(new NorroRexPropertyParameter(typeof(UserT).GetProperty(nameof(UserT.HeightStart)),
            new Param_Number()
            {
                Name = Resources.Strings.Struct.HaunchedMember.HeightStart_Name,
                NickName = Resources.Strings.Struct.HaunchedMember.HeightStart_NickName,
                Description = Resources.Strings.Struct.HaunchedMember.HeightStart_Description,
                Access = GH_ParamAccess.item
            })
            );
            parameters.Add(new NorroRexPropertyParameter(typeof(UserT).GetProperty(nameof(UserT.HeightEnd)),
            new Param_Number()
            {
                Name = Resources.Strings.Struct.HaunchedMember.HeightEnd_Name,
                NickName = Resources.Strings.Struct.HaunchedMember.HeightEnd_NickName,
                Description = Resources.Strings.Struct.HaunchedMember.HeightEnd_Description,
                Access = GH_ParamAccess.item
            })
            );
            parameters.Add(new NorroRexPropertyParameter(typeof(UserT).GetProperty(nameof(UserT.L)),
            new Param_Number()
            {
                Name = Resources.Strings.Struct.HaunchedMember.Length_Name,
                NickName = Resources.Strings.Struct.HaunchedMember.Length_NickName,
                Description = Resources.Strings.Struct.HaunchedMember.Length_Description,
                Access = GH_ParamAccess.item
            })
            );
            parameters.Add(new NorroRexPropertyParameter(typeof(UserT).GetProperty(nameof(UserT.Start)),
                new Param_Number()
                {
                    Name = Resources.Strings.Struct.HaunchedMember.Start_Name,
                    NickName = Resources.Strings.Struct.HaunchedMember.Start_NickName,
                    Description = Resources.Strings.Struct.HaunchedMember.Start_Description,
                    Access = GH_ParamAccess.item
                }));
            // Placement defaults to Centric (both) in the enum parameter.
            parameters.Add(new NorroRexPropertyParameter(typeof(UserT).GetProperty(nameof(UserT.Placement)),
            new EnumParam<Placement>(Placement.Centric)
            {
                Name = Resources.Strings.Struct.HaunchedMember.Placement_Name,
                NickName = Resources.Strings.Struct.HaunchedMember.Placement_NickName,
                Description = Resources.Strings.Struct.HaunchedMember.Placement_Description,
                Access = GH_ParamAccess.item
            }));
            parameters.Add(new NorroRexPropertyParameter(typeof(UserT).GetProperty(nameof(UserT.Reverse)),
                new Param_Boolean()
                {
                    Name = Resources.Strings.Struct.HaunchedMember.Reverse_Name,
                    NickName = Resources.Strings.Struct.HaunchedMember.Reverse_NickName,
                    Description = Resources.Strings.Struct.HaunchedMember.Reverse_Description,
                    Access = GH_ParamAccess.item
                }));
            // Section decides the mesh path in CalculateMesh. When it is set, the rolled section's
            // own dimensions are used, and the Tw, Tf and B inputs below are not read for the
            // mesh.
            parameters.Add(new NorroRexPropertyParameter(typeof(UserT).GetProperty(nameof(UserT.Section)),
        new CSSectionParam()
        {
            Name = Resources.Strings.Struct.HaunchedMember.Section_Name,
            NickName = Resources.Strings.Struct.HaunchedMember.Section_NickName,
            Description = Resources.Strings.Struct.HaunchedMember.Section_Description,
            Access = GH_ParamAccess.item
        }));
            parameters.Add(new NorroRexPropertyParameter(typeof(UserT).GetProperty(nameof(UserT.Tw)),
            new Param_Number()
            {
                Name = Resources.Strings.Struct.HaunchedMember.WebThickness_Name,
                NickName = Resources.Strings.Struct.HaunchedMember.WebThickness_NickName,
                Description = Resources.Strings.Struct.HaunchedMember.WebThickness_Description,
                Access = GH_ParamAccess.item
            }));
            parameters.Add(new NorroRexPropertyParameter(typeof(UserT).GetProperty(nameof(UserT.Tf)),
            new Param_Number()
            {
                Name = Resources.Strings.Struct.HaunchedMember.FlangeThickness_Name,
                NickName = Resources.Strings.Struct.HaunchedMember.FlangeThickness_NickName,
                Description = Resources.Strings.Struct.HaunchedMember.FlangeThickness_Description,
                Access = GH_ParamAccess.item
            }));
            parameters.Add(new NorroRexPropertyParameter(typeof(UserT).GetProperty(nameof(UserT.B)),
            new Param_Number()
            {
                Name = Resources.Strings.Struct.HaunchedMember.Width_Name,
                NickName = Resources.Strings.Struct.HaunchedMember.Width_NickName,
                Description = Resources.Strings.Struct.HaunchedMember.Width_Description,
                Access = GH_ParamAccess.item
            }));

            return parameters;
        }

        /// <summary>
        /// Heights and length always come from the member. The web, flange and root radius sizes
        /// come from the rolled section when one is found, otherwise from the member's own Tw, Tf
        /// and B.
        /// </summary>
        public static Mesh CalculateMesh(UserT haunchedMember)
        {
            if (haunchedMember?.Section != null)
            {
                var sectionObjs = haunchedMember.Section.GetBackRefHoldersWhere<NorroRex.ModelObjects.Sections.RolledIorH>(
                    DalraVan.ModelObjects.General.eReferenceType.eOwnedBy);
                // Zero or several matching back references give null, which MeshCache replaces
                // with an empty mesh.
                if (sectionObjs.Count == 1)
                {
                    var section = sectionObjs[0];
                    return CreateRolledIMesh(haunchedMember.HeightStart, haunchedMember.HeightEnd, haunchedMember.L, section.WebThickness, section.FlangeThickness, section.FlangeWidth,
                        section.Radius);
                }
                return null;
            }
            else
            {
                return CreateWeldedIMesh(haunchedMember.HeightStart, haunchedMember.HeightEnd, haunchedMember.L, haunchedMember.Tw, haunchedMember.Tf, haunchedMember.B);
            }
        }

        /// <summary>
        /// Reading this builds the mesh if it is not cached yet.
        /// </summary>
        public BoundingBox Boundingbox => MeshCache.GetBoundingBox(false);

        /// <summary>
        /// Builds a closed solid from two eight-vertex contours, one at z = 0 with height hs and
        /// one at z = length with height he. Each contour is a web of width tw with one flange of
        /// width b and thickness tf on top.
        /// </summary>
        public static Mesh CreateWeldedIMesh(double hs, double he, double length, double tw, double tf, double b)
        {
            var offset = 10 + tf;
            // When the end height is no more than the flange thickness, the end web height would
            // be zero or negative. Both heights are then raised by offset and lowered again after
            // meshing. Example: tf = 15 and he = 10 give offset 25, so he becomes 35 and the end
            // web height becomes 20.
            var isShifted = he - tf <= 0;
            if (isShifted)
            {
                he += offset;
                hs += offset;
            }

            var mesh = new Mesh();
            var rf = new RelativeFactory(mesh);

            // Web heights below the flange at each end. The flange top lands at hs and he.
            var yb = hs - tf;
            var yt = he - tf;

            // Read as steps from the previous vertex. With hs = 400, tf = 15, b = 200 and tw = 10
            // (so yb = 385), the vertices are (0,0), (0,385), (-95,385), (-95,400), (105,400),
            // (105,385), (10,385) and (10,0).
            var v1Index = rf.AddMeshVert(0, 0);
            var v2Index = rf.AddMeshVert(0, yb);
            var v3Index = rf.AddMeshVert(-(b / 2 - tw / 2), 0);
            var v4Index = rf.AddMeshVert(0, tf);
            var v5Index = rf.AddMeshVert(b, 0);
            var v6Index = rf.AddMeshVert(0, -tf);
            var v7Index = rf.AddMeshVert(-(b / 2 - tw / 2), 0);
            var v8Index = rf.AddMeshVert(0, -yb);

            // Restarts the cursor at the end plane, so the second contour begins at (0, 0, length)
            // instead of following on from v8.
            rf.LastPoint = new Point3d(0, 0, length);

            var v9Index = rf.AddMeshVert(0, 0);
            var v10Index = rf.AddMeshVert(0, yt);
            var v11Index = rf.AddMeshVert(-(b / 2 - tw / 2), 0);
            var v12Index = rf.AddMeshVert(0, tf);
            var v13Index = rf.AddMeshVert(b, 0);
            var v14Index = rf.AddMeshVert(0, -tf);
            var v15Index = rf.AddMeshVert(-(b / 2 - tw / 2), 0);
            var v16Index = rf.AddMeshVert(0, -yt);


            // Start cap: the web is quad v1-v8-v7-v2. The flange rectangle is split into two outer
            // triangles and a middle quad, which share the web's top corners v2 and v7.
            mesh.Faces.AddFace(v1Index, v8Index, v7Index, v2Index);
            mesh.Faces.AddFace(v3Index, v2Index, v4Index);
            mesh.Faces.AddFace(v6Index, v7Index, v5Index);
            mesh.Faces.AddFace(v2Index, v7Index, v5Index, v4Index);

            // End cap, using the same split with the end vertices v9 to v16.
            mesh.Faces.AddFace(v11Index, v10Index, v12Index);
            mesh.Faces.AddFace(v14Index, v15Index, v13Index);
            mesh.Faces.AddFace(v10Index, v15Index, v13Index, v12Index);
            mesh.Faces.AddFace(v9Index, v16Index, v15Index, v10Index);

            // Side walls join each start vertex to its end partner, eight apart in index.
            mesh.Faces.AddFace(v3Index, v4Index, v12Index, v11Index);
            mesh.Faces.AddFace(v6Index, v5Index, v13Index, v14Index);
            mesh.Faces.AddFace(v3Index, v2Index, v10Index, v11Index);
            mesh.Faces.AddFace(v6Index, v7Index, v15Index, v14Index);
            mesh.Faces.AddFace(v4Index, v5Index, v13Index, v12Index);
            mesh.Faces.AddFace(v2Index, v1Index, v9Index, v10Index);
            mesh.Faces.AddFace(v7Index, v8Index, v16Index, v15Index);
            mesh.Faces.AddFace(v1Index, v8Index, v16Index, v9Index);
            mesh.Compact();
            mesh.FaceNormals.ComputeFaceNormals();
            // Orients all faces consistently before vertex normals are derived from them.
            mesh.UnifyNormals();
            mesh.Normals.ComputeNormals();

            if (isShifted)
            {
                // Moves the raised solid back down by offset, then cuts it at the world ZX plane
                // (y = 0). It keeps the first piece Split returns and closes the cut with
                // FillHoles.
                mesh.Transform(Transform.Translation(0, -offset, 0));
                mesh = mesh.Split(Plane.WorldZX)[0];
                mesh.FillHoles();
                mesh.Compact();
                mesh.FaceNormals.ComputeFaceNormals();
                mesh.UnifyNormals();
                mesh.Normals.ComputeNormals();
            }

            // The web spans x = 0 to tw, so this shift centres it on x = 0. The flange, centred on
            // tw/2, ends up centred on x = 0 as well.
            mesh.Transform(Transform.Translation(-tw /2, 0,0));
            // An angle tolerance of 0.0001 radians splits vertices along every creased edge,
            // giving hard edges in shaded display.
            mesh.Unweld(0.0001,true);
            return mesh;
        }

        /// <summary>
        /// Same scheme as the welded builder, but the contour adds a quarter-arc fillet of radius r
        /// on each side where the web meets the flange.
        /// </summary>
        public static Mesh CreateRolledIMesh(double hs, double he, double length, double tw, double tf, double b, double r)
        {
            var offset = tf + r + 10;
            // Here the shift triggers when the end height does not clear the flange plus the
            // fillet, and the offset grows by r to match.
            var isShifted = he - (tf + r) <= 0;
            if (isShifted)
            {
                he += offset;
                hs += offset;
            }

            var mesh = new Mesh();
            var rf = new RelativeFactory(mesh);

            var yb = hs - tf;
            var yc = he - tf;

            var allInStartPlaneStart = AddRolledContour(rf, yb, tw, tf, b, r);
            // Each contour ends at (tw, 0). This jump returns to the web's start corner in the
            // plane at length before the end contour is traced.
            rf.AddJump(-tw, 0, length);
            var allInStartPlaneEnd = AddRolledContour(rf, yc, tw, tf, b, r);

            // Only the walls between the two index lists are added here. Both lists come from the
            // same contour routine, with 18 entries in matching order, and FillHoles closes the
            // open ends.
            MeshBuilder.AddWalls(allInStartPlaneStart, allInStartPlaneEnd.ToList(), mesh);
            mesh.FillHoles();

            mesh.Compact();
            mesh.FaceNormals.ComputeFaceNormals();
            mesh.UnifyNormals();
            mesh.Normals.ComputeNormals();

            if (isShifted)
            {
                mesh.Transform(Transform.Translation(0, -offset, 0));
                mesh = mesh.Split(Plane.WorldZX)[0];
                mesh.FillHoles();
                mesh.Compact();
                mesh.FaceNormals.ComputeFaceNormals();
                mesh.UnifyNormals();
                mesh.Normals.ComputeNormals();
            }

            mesh.Transform(Transform.Translation(-tw /2, 0,0));
            mesh.Unweld(0.0001,true);
            return mesh;
        }

        /// <summary>
        /// Traces one contour and returns its vertex indices in order. Up the left web face to
        /// webHeight - r, a fillet to (-r, webHeight), out to the flange edge, around the flange,
        /// back in to tw + r, a fillet down to (tw, webHeight - r), then down to (tw, 0).
        /// </summary>
        public static List<int> AddRolledContour(RelativeFactory relativeFactory, double webHeight, double tw, double tf, double b,
            double r)
        {
            var allInStartPlane = new List<int>();
            allInStartPlane.Add(relativeFactory.AddMeshVert(0, 0));
            allInStartPlane.Add(relativeFactory.AddMeshVert(0, webHeight - r));

            var startArcPoint = relativeFactory.LastPoint;
            var startArcMiddlePoint = relativeFactory.GetRelativePointWithoutStepping(-r, r, 0);


            // The arc starts at the last vertex with an upward tangent and ends one radius left
            // and up, giving a quarter circle.
            var startArcLeft = new ArcCurve(new Arc(startArcPoint, new Vector3d(0, 1, 0), startArcMiddlePoint));

            // DivideByCount with ends included gives five parameters, so each fillet adds five
            // vertices. The arc points are passed as absolute points rather than steps.
            foreach (var pointStartLeft in startArcLeft.DivideByCount(4, true)
                         .Select(d => startArcLeft.PointAt(d)))
            {
                allInStartPlane.Add(relativeFactory.AddMeshVert(pointStartLeft));
            }

            // Step widths are shortened by r because the fillet has already covered that distance.
            allInStartPlane.Add(relativeFactory.AddMeshVert(-(b / 2 - tw / 2 - r), 0));
            allInStartPlane.Add(relativeFactory.AddMeshVert(0, tf));
            allInStartPlane.Add(relativeFactory.AddMeshVert(b, 0));
            allInStartPlane.Add(relativeFactory.AddMeshVert(0, -tf));
            allInStartPlane.Add(relativeFactory.AddMeshVert(-(b / 2 - tw / 2 - r), 0));

            var startArcPointRight = relativeFactory.LastPoint;
            var startArcMiddlePointRight = relativeFactory.GetRelativePointWithoutStepping(-r, -r, 0);

            // The arc starts heading in -X and ends one radius left and down, which meets the
            // right web face.
            var startArcRight =
                new ArcCurve(new Arc(startArcPointRight, new Vector3d(-1, 0, 0), startArcMiddlePointRight));

            foreach (var pointStartRight in startArcRight.DivideByCount(4, true).Select(d => startArcRight.PointAt(d)))
            {
                allInStartPlane.Add(relativeFactory.AddMeshVert(pointStartRight));
            }

            // Drops back to y = 0 on the right web face, ending the contour at (tw, 0).
            allInStartPlane.Add(relativeFactory.AddMeshVert(0, -(webHeight - r)));
            return allInStartPlane;
        }



        #endregion
        #region IGH_Viewport
        /// <summary>
        /// Grasshopper clips previews against this box, which is the cached mesh's box.
        /// </summary>
        public BoundingBox ClippingBox => Boundingbox;
        
        #endregion
    }
}
