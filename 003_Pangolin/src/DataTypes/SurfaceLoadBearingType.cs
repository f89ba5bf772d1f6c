/*
 * Presents any surface load-bearing object as one Grasshopper data type by holding a type-specific
 * wrapper and forwarding casting, text, surface access and preview calls to it. Setting Value
 * picks the wrapper from the runtime type through CreateCSPlateLoadBearingType, so each assignment
 * replaces the previous wrapper.
 */
using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using DalraVan.CsMath;
using DalraVan.ModelObjects.Structural;
using Plane = DalraVan.CsMath.Plane;
using Point = Rhino.Geometry.Point;
using static Pangolin.Resources.Strings.Param.SurfaceLoadBearingParam;
using BoundingBox = Rhino.Geometry.BoundingBox;
using DalraVan.ModelObjects.Load;

namespace Pangolin.DataTypes;

public class SurfaceLoadBearingType : BaseCSType<ISurfaceLoadBearing>, IGH_PreviewData
{
    /// <summary>
    /// Stays null after the parameterless constructor until Value is assigned; every member except
    /// Boundingbox and ClippingBox dereferences it directly.
    /// </summary>
    private ICSSurfaceLoadBearingType _concreteType;
    public override ISurfaceLoadBearing Value
    {
        get => _concreteType.Value;
        set
        {
            _concreteType = CreateCSPlateLoadBearingType(value);
        }
    }
    #region Constructors

    public SurfaceLoadBearingType() {}

    public SurfaceLoadBearingType(ISurfaceLoadBearing value)
    {
        Value = value;
    }

    public SurfaceLoadBearingType(SurfaceLoadBearingType source)
    {
        Value = source.Value;
    }
    #endregion

    public override IGH_Goo Duplicate() => new SurfaceLoadBearingType(this);
    public override string TypeName => SurfaceLoadBearingNick;
    public override string TypeDescription => SurfaceLoadBearingDesc;

    /// <summary>
    /// Casting a null wrapper yields null, so ?. and ?? return an empty box before any value is
    /// set.
    /// </summary>
    public new BoundingBox Boundingbox => ((IGH_PreviewData)_concreteType)?.ClippingBox ?? BoundingBox.Empty;
    public BoundingBox ClippingBox => Boundingbox;


    /// <summary>
    /// The explicit cast requires the concrete wrapper to implement IGH_Goo.
    /// </summary>
    protected override bool CastToDerived<Q>(ref Q target) => ((IGH_Goo)_concreteType).CastTo(out target);

    public override string ToString() => _concreteType.ToString();


    public void DrawViewportWires(GH_PreviewWireArgs args) => ((IGH_PreviewData)_concreteType).DrawViewportWires(args);

    public void DrawViewportMeshes(GH_PreviewMeshArgs args) => ((IGH_PreviewData)_concreteType).DrawViewportMeshes(args);


    /// <summary>
    /// Plate maps to PlateType and LoadTransferSurface to LoadTransferSurfaceType; any other
    /// implementation throws NotImplementedException naming its runtime type.
    /// </summary>
    public static ICSSurfaceLoadBearingType CreateCSPlateLoadBearingType(ISurfaceLoadBearing obj) => obj switch
    {
        Plate plate => new PlateType(plate),
        LoadTransferSurface lts => new LoadTransferSurfaceType(lts),
        _ => throw new NotImplementedException("Type is not implemented correctly as a ICSPlateLoadBearingType: " + obj.GetType().ToString())
    };

    public bool GetGHSurface(out GH_Surface surface) => _concreteType.GetGHSurface(out surface);
}
