/*
 * Holds a named elastic diagram: four lists of numbers split into a positive branch (effects and
 * deformations) and a negative branch, together with enumerated type, shape and initial-value
 * settings. IsValid checks the sign and non-emptiness of each list. Serialization hands the whole
 * object to the serializer. Reading goes through the nested DeserializationProxy, which collects
 * the same values plus the identity GUIDs and builds the diagram with the private constructor.
 */
using System.Collections.Generic;
using System.Linq;
using NorroRex.Serialization;
using DalraVan.ModelObjects.General;

namespace DalraVan.ModelObjects.Structural
{
  public class ElasticDiagram : ModelObjectWithName
  {
    public override string Name { get; set; } = "";

    public Constants.ElasticDiagram_Type Type { get; set; } = Constants.ElasticDiagram_Type.ElasticDiagram_MomentRotation;

    public List<double> Pos_Effect { get; set; } = new List<double>();

    public List<double> Pos_Deformation { get; set; } = new List<double>();

    public List<double> Neg_Effect { get; set; } = new List<double>();

    public List<double> Neg_Deformation { get; set; } = new List<double>();

    public Constants.ElasticDiagram_Shape Shape { get; set; }

    public Constants.ElasticDiagram_InitialValue InitialValue { get; set; }




    public ElasticDiagram()
    {
    }

    /// <summary>
    /// The lists are stored by reference, not copied, so later changes the caller makes to them
    /// show up in the diagram.
    /// </summary>
    public ElasticDiagram(string name, Constants.ElasticDiagram_Type type, Constants.ElasticDiagram_Shape shape, Constants.ElasticDiagram_InitialValue initialValue, List<double> pos_Effect, List<double> pos_Deformation, List<double> neg_Effect, List<double> neg_Deformation)
    {
      Name = name;
      Type = type;
      Shape = shape;
      InitialValue = initialValue;
      Pos_Effect = pos_Effect;
      Pos_Deformation = pos_Deformation;
      Neg_Effect = neg_Effect;
      Neg_Deformation = neg_Deformation;

    }

    /// <summary>
    /// Passes only when Name is non-null and all four lists are non-empty. Positive-branch values
    /// must all be at least 0 and negative-branch values at most 0. For example, Pos_Deformation
    /// {0, 0.01}, Pos_Effect {0, 50}, Neg_Effect {-50, 0} and Neg_Deformation {-0.01, 0} pass,
    /// while a single 0.5 in Neg_Effect fails.
    /// </summary>
    public override bool IsValid()
    {
      if(  Name != null && Pos_Deformation.Count > 0)
      {
        if( Pos_Deformation.All(x=> x >= 0)  && Pos_Effect.Count > 0)
        {
          if(Pos_Effect.All(x=> x >= 0)  && Neg_Effect.Count > 0)
          {
            if( Neg_Effect.All(x=> x <= 0)  && Neg_Deformation.Count > 0)
            {
              return Neg_Deformation.All(x=> x <= 0);
            }
          }
        }
      }

      return false;
    }

    public override void Serialize(ISerializer serializer)
    {
      serializer.Serialize(this);
    }

    /// <summary>
    /// Reached only from DeserializationProxy, so a read-back diagram keeps its stored InstanceGuid
    /// and OwnerGuid instead of getting new ones.
    /// </summary>
    private ElasticDiagram(string name, Constants.ElasticDiagram_Type type, Constants.ElasticDiagram_Shape shape, Constants.ElasticDiagram_InitialValue initialValue, List<double> pos_Effect, List<double> pos_Deformation, List<double> neg_Effect, List<double> neg_Deformation, 
      System.Guid instGuid, System.Guid ownerGuid)
    {
      Name = name;
      Type = type;
      Shape = shape;
      InitialValue = initialValue;
      Pos_Effect = pos_Effect;
      Pos_Deformation = pos_Deformation;
      Neg_Effect = neg_Effect;
      Neg_Deformation = neg_Deformation;
      InstanceGuid = instGuid;
      OwnerGuid = ownerGuid;
    }

    new public class DeserializationProxy : ModelObject.CSModelObjectProxy<ElasticDiagram>
    {
      public Constants.ElasticDiagram_Shape Shape { get; set; }

      public Constants.ElasticDiagram_InitialValue InitialValue { get; set; }

      public string Name { get; set; } = "";

      public Constants.ElasticDiagram_Type Type { get; set; } = Constants.ElasticDiagram_Type.ElasticDiagram_MomentRotation;

      public List<double> Pos_Effect { get; set; } = new List<double>();

      public List<double> Pos_Deformation { get; set; } = new List<double>();

      public List<double> Neg_Effect { get; set; } = new List<double>();

      public List<double> Neg_Deformation { get; set; } = new List<double>();

      /// <summary>
      /// The proxy counts as set only when all four lists have at least one entry. This is the same
      /// non-emptiness test as IsValid, without the sign checks.
      /// </summary>
      protected override bool IsSetDerived
      {
        get
        {
          return Pos_Deformation.Count > 0 && Pos_Effect.Count > 0 && Neg_Effect.Count > 0 && Neg_Deformation.Count > 0;
        }
      }

      protected override ElasticDiagram DeserializeDerived()
      {
        return new ElasticDiagram(Name, Type, Shape, InitialValue, Pos_Effect, Pos_Deformation, Neg_Effect, Neg_Deformation, InstanceGuid, OwnerGuid);
      }
    }
  }
}
