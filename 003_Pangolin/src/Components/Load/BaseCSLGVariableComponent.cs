/*
 * Abstract base for load-group creator components whose groups carry the three psi factors. It
 * registers Name and the combination, frequent and quasi-permanent factors at input indexes 0 to
 * 3, plus one load-group output. Subclasses call the factor overload from their own input
 * registration, may append inputs after index 3, and read all inputs back by index.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Pangolin.DataTypes;
using Pangolin.Parameters;
using Rhino.Geometry;
using DalraVan.ModelObjects;
using DalraVan.ModelObjects.General;
using static DalraVan.ModelObjects.Load.LoadGroupData;
using DalraVan.ModelObjects.Structural;
using Pangolin.Components.General;

namespace Pangolin.Components.Load;

  public abstract class BaseCSLGVariableComponent<T> : CSObjectCreatorComponent<T> where T : LoadGroup
  {
    public BaseCSLGVariableComponent(string name, string nick, string desc, string category, string subCategory) : base(name, nick, desc, category, subCategory)
    {
        
    }
    /// <summary>
    /// An overload, not an override: callers pass their own group defaults in place of 0.7, 0.5 and
    /// 0.3.
    /// </summary>
    protected void RegisterInputParams(GH_InputParamManager pManager, double fac1 = 0.7, double fac2 = 0.5 , double fac3 = 0.3)
    {
      pManager.AddTextParameter("Name", "N", "Name of the created load group", GH_ParamAccess.item, "");
      pManager.AddNumberParameter("Combination", "C", "Combination factor (psi.0)", GH_ParamAccess.item, fac1);
      pManager.AddNumberParameter("Frequent", "F", "Frequent load level factor (psi.1)", GH_ParamAccess.item, fac2);
      pManager.AddNumberParameter("Quasi", "Q", "Quasi permanent load level factor (psi.2)", GH_ParamAccess.item, fac3);
    }
    
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddParameter( new CSLoadGroupParam(), "CSLoadGroup", "LG", "The created NorroRex Load Group.", GH_ParamAccess.item);
    }
  }
