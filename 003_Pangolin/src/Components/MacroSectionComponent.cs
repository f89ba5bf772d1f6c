/*
 * Builds a cross-section from a parametric section macro. The macro type is the one selected on
 * this component, and its inputs are created from that macro's parameter and stiffener
 * descriptors. The macro list handed to the base class leaves out hidden macros and macros whose
 * type implements IRCSelfBuild. A solve reads the name and steel material, then one input per
 * macro parameter and then one per stiffener, in descriptor order. It fills a freshly constructed
 * macro through the descriptor setters and adjusts the feet of cold-formed omegas. The section is
 * then built, reusing an owned section when one is available.
 */
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Pangolin.DataTypes;
using Pangolin.DataTypes.Structure;
using Pangolin.Parameters.Structure;
using Pangolin.Parameters.Structure.Material;
using Pangolin.Parameters.Structure.Sections;
using static Pangolin.Resources.Strings.Struct.Section;
using DalraVan.ModelObjects.Material;
using DalraVan.ModelObjects.Sections;
using DalraVan.ModelObjects.Sections.SectionBuilders;
using NorroRex.ModelObjects.Sections;
using DalraVan.ModelObjects.General;

namespace Pangolin.Components;
public class MacroSectionComponent : BaseMacroComponent
{
	/// <summary>
	/// Rebuilt from the descriptor registry on every access. A macro is kept only if it is not
	/// hidden and its type is not assignable to IRCSelfBuild.
	/// </summary>
	internal static IReadOnlyDictionary<NorroRex.ModelObjects.Sections.SectionMacroCode, NorroRex.ModelObjects.Sections.MacroDesc> SteelMacroTypes
		=> DalraVan.ModelObjects.Sections.SectionMacroDescriptor.Instance.Macros
			.Where(kv => !typeof(IRCSelfBuild).IsAssignableFrom(kv.Value.SectionMacroType)
						 && !kv.Value.MacroAttribute.Hidden)
			.ToDictionary(kv => kv.Key, kv => kv.Value);

	public MacroSectionComponent() : base(MacroSectionComponent_Name, SectionNick, MacroSectionComponent_Desc, "Pangolin", "03 | Section", SteelMacroTypes)
	{
		// Keeps parameter Name and NickName in step with the canvas full-names setting for as long
		// as the component exists.
		CentralSettings.CanvasFullNamesChanged += HandleCanvasFullNamesChanged;
		Message = SectionMacroCode.ToString();
		NameNickFlipped = CentralSettings.CanvasFullNames;
	}

	/// <summary>
	/// Swaps Name and NickName on every dynamic parameter only when the global setting differs from
	/// the recorded NameNickFlipped state. Recording the new state afterwards means a repeated
	/// event with no real change does not swap them back.
	/// </summary>
	void HandleCanvasFullNamesChanged()
	{
		if (CentralSettings.CanvasFullNames != NameNickFlipped)
		{
			foreach (var userParameterTuple in DynamicParameters)
			{
				var parameter = userParameterTuple.param;
				var name = parameter.Name;
				parameter.Name = parameter.NickName;
				parameter.NickName = name;
			}
			NameNickFlipped = CentralSettings.CanvasFullNames;
		}
	}

	protected override void RegisterInputParams(GH_InputParamManager pManager)
	{
		pManager.AddTextParameter("Name", "N", "Name of the section.", GH_ParamAccess.item);
		pManager.AddParameter(new CSSteelParam(), "Material", "M", "NorroRex Material of section", GH_ParamAccess.item);
	}

	protected override void RegisterOutputParams(GH_OutputParamManager pManager)
	{
		pManager.AddParameter(new CSSectionParam(), "Section", "S", "The created NorroRex Section.", GH_ParamAccess.item);
	}

	protected override GH_Goo<Section>? SolveInstanceMacro(IGH_DataAccess DA)
	{
		List<double> paramVals = new List<double>();
		List<SecDraft_Stiffener> stiffVals = new List<SecDraft_Stiffener>();
		string sectionName = null!;
		ISteel material = null!;
		// Input index cursor. Index 0 is the name and 1 is the material. Macro parameters follow
		// in descriptor order, then stiffeners, so the order here must match the order in which
		// the inputs were registered.
		int nextIndex = 0;

		if (!DA.GetData(nextIndex++, ref sectionName)) return null;
		if (!DA.GetData(nextIndex++, ref material)) return null;

		MacroDesc macroDesc = MacroTypes[SectionMacroCode];
		// get prameters
		foreach (MacroParamDesc param in macroDesc.Params)
		{
			double val = 0;
			// Boolean-unit parameters are read as bools and stored as 1 or 0, so every macro value
			// can go to its setter as a double.
			if (param.MacroParamAttribute.Unit == "boolean")
			{
				bool bl = false;
				if (!DA.GetData(nextIndex++, ref bl)) return null;
				val = bl ? 1 : 0;
			}
			else if (!DA.GetData(nextIndex++, ref val)) return null;
			paramVals.Add(val);
		}

		// get stiffeners
		macroDesc = MacroTypes[SectionMacroCode];
		foreach (MacroStiffenerDesc desc in macroDesc.Stiffeners)
		{
			IGH_Goo? goo = null;
			SecDraft_Stiffener? val = null;

			// The result is not checked, so an unconnected stiffener input leaves goo null. It
			// then falls to the default case and adds a null stiffener.
			DA.GetData(nextIndex++, ref goo);

			switch (goo)
			{
				case EdgeStiffenerType s:
					val = s.Value;
					break;

				case IntermediateStiffenerType s:
					val = s.Value;
					break;

				default:
					val = null;
					break;
			}
			// A null entry is still added so that stiffVals stays index-aligned with
			// macroDesc.Stiffeners for the setter loop below.
			stiffVals.Add(val!);
		}

		macroDesc = MacroTypes[SectionMacroCode];
		// Invokes the descriptor's constructor with no arguments to get a blank macro of the
		// selected type.
		SectionMacro macro = (SectionMacro)macroDesc.Constructor.Invoke(null);
		macroDesc = MacroTypes[SectionMacroCode];
		// Index i pairs each descriptor with the value read in the same loop order above. For
		// example, the third parameter's setter receives paramVals[2].
		foreach ((MacroParamDesc param, int i) in macroDesc.Params.Select((param, i) => (param, i)))
		{
			param.Setter(macro, paramVals[i]);
		}

		macroDesc = MacroTypes[SectionMacroCode];
		foreach ((MacroStiffenerDesc param, int i) in macroDesc.Stiffeners.Select((param, i) => (param, i)))
		{
			param.Setter(macro, stiffVals[i]);
		}

		// The omega's feet already act as the first fold, so only one manual folded stiffener per
		// edge is accepted; a two-folding one or one with more than one radius is rejected.
		if (macro is ColdOmegaWithCFS coldOmega)
		{
			var stiffList = from s in coldOmega.Stiffeners
							where s is SecDraft_EdgeStiffener { Type: DalraVan.Constants.EdgeStiffnerType.Stiffener_Edge_TwoFoldings }
							select s;
			var stiffList1 = from s in coldOmega.Stiffeners
							 where s is SecDraft_EdgeStiffener { Radius.Count: > 1 }
							 select s;

			if (stiffList.Count() > 0 || stiffList1.Count() > 0)
			{
				AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: Coldformed Omega sections can only have one folded edge stiffeners specified manually, as the omega's feet already count as the first stiffener fold.");
				return null;
			}

			if (coldOmega.CFSEdgeBottom == null)
			{
				// The first fold of the bottom stiffener is the omega foot itself, using the leg,
				// 180 − Alpha and the omega radius. For example, Alpha = 70 gives a 110° fold.
				coldOmega.CFSEdgeBottom = new SecDraft_EdgeStiffener(coldOmega.Leg, 180f - coldOmega.Alpha, coldOmega.Radius);
			}
			else
			{
				// A user-given stiffener becomes the second fold, built from its first length,
				// angle and radius. This is why stiffeners with more than one fold or radius were
				// rejected above.
				coldOmega.CFSEdgeBottom = new SecDraft_EdgeStiffener(coldOmega.Leg, 180f - coldOmega.Alpha, coldOmega.Radius, coldOmega.CFSEdgeBottom.Length[0], coldOmega.CFSEdgeBottom.AngleDeg[0], coldOmega.CFSEdgeBottom.Radius[0]);
			}

			if (coldOmega.CFSEdgeBottom1 == null)
			{
				// Mirror of the bottom stiffener on the other foot, with fold angles negated.
				// Alpha = 70 gives −110°, and the user's angle is negated too.
				coldOmega.CFSEdgeBottom1 = new SecDraft_EdgeStiffener(coldOmega.Leg, -(180f - coldOmega.Alpha), coldOmega.Radius);
			}
			else
			{
				coldOmega.CFSEdgeBottom1 = new SecDraft_EdgeStiffener(coldOmega.Leg, -(180f - coldOmega.Alpha), coldOmega.Radius, coldOmega.CFSEdgeBottom1.Length[0], -coldOmega.CFSEdgeBottom1.AngleDeg[0], coldOmega.CFSEdgeBottom1.Radius[0]);
			}
		}

		string errMess = "";

		Section cSec;
		// Reuses the next owned section while any remain; each one must carry this component's
		// InstanceGuid as owner, otherwise this throws. The existing section is passed to the
		// builder and modifyIndex advances.
		if (modifyIndex < ownedCSObjects.Count)
		{
			if (ownedCSObjects[modifyIndex].OwnerGuid != InstanceGuid)
				throw new Exception("Component instance-object owner object GUID mismatch!");
			cSec = (Section)ownedCSObjects[modifyIndex++];
			cSec = SectionBuilder.BuildSectionByMacro(macro, material, sectionName, DalraVan.Constants.eShapingMethod.ShapingMethod_OtherColdFormed, out errMess, cSec);
		}
		else
		{
			cSec = SectionBuilder.BuildSectionByMacro(macro, material, sectionName, DalraVan.Constants.eShapingMethod.ShapingMethod_OtherColdFormed, out errMess);
		}
		// A builder error message takes precedence over the null-section check. Either one
		// produces no output for this solve.
		if (errMess != "")
		{
			AddRuntimeMessage(GH_RuntimeMessageLevel.Error, errMess);
			return null;
		}
		if (cSec == null)
		{
			AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "The provided parameters resulted in invalid section geometry!");
			return null;
		}

		// Stamps the built section, whether new or reused, with this component's InstanceGuid so
		// it passes the owner check on later reuse.
		cSec.SetOwnerGuid(InstanceGuid, true);
		return new SectionType(cSec);
	}

	/// <summary>
	/// Grasshopper identifies the component type by this value when loading saved definitions, so
	/// it must not change.
	/// </summary>
	public override Guid ComponentGuid => new Guid("433da043-4b08-4a62-b6db-5d041b2f6e3c");
	protected override System.Drawing.Bitmap Icon => Properties.Resources.SectionFromMacroComponent;
}
