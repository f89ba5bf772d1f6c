/*
 * Grasshopper component that assembles a NorroRex model and outputs it wrapped in
 * NorroRexModelType. Valid model objects from a tree input are added to an optional incoming
 * model, or to a new one. The result then gets a name, FixHangingPortionItems is run, and
 * references are optionally collected through NorroRexModelReferenceHandler. If either tree input
 * cannot be read, an empty model is output instead.
 */
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Pangolin.DataTypes;
using Pangolin.DataTypes.General;
using Pangolin.Parameters;
using Pangolin.Parameters.General;
using Pangolin.Resources.Strings.General;
using Pangolin.Util;
using DalraVan.ModelObjects.General.NorroRexModelHelpers;
using NorroRexModel = DalraVan.ModelObjects.General.NorroRexModel;
using ModelObject = DalraVan.ModelObjects.General.ModelObject;

namespace Pangolin.Components.General
{
    public class NorroRexModelComponent : CSComponent
    {
        private const string CSModelName = "Name";
        private const string Nickname = "N";
        private const string CSModelDescription = "NorroRex model name. If given, overrides the original model name";
        /// <summary>
        /// Carries the values read in ReadInput over to AddObjectsToModel; a null instance means
        /// reading failed.
        /// </summary>
        private class InputParameters
        {
            public string Name { get; set; }
            public NorroRexModel Model { get; set; }
            public List<ModelObject> Objects { get; set; }
            public bool CollectReferences { get; set; }
        }

        protected override System.Drawing.Bitmap Icon => Properties.Resources.NorrorexModelComponent;

        public override System.Guid ComponentGuid => ComponentGuidStatic;
        public static System.Guid ComponentGuidStatic => new System.Guid(NorrorexModel.NorroRexModelComponent_Guid);

        public NorroRexModelComponent() : base(NorrorexModel.ModelName,
                                               NorrorexModel.ModelNick,
                                               NorrorexModel.ModelDescription,
                                               "Pangolin",
                                               "06 | Model")
        { }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager inputManager)
        {
            inputManager.AddParameter(new CSModelObjectParam());
            // Index 0 takes a whole tree so objects from every branch are gathered in one solve.
            inputManager[0].Access = GH_ParamAccess.tree;

            inputManager.AddTextParameter(CSModelName, Nickname, CSModelDescription, GH_ParamAccess.tree);

            inputManager.AddParameter(new NorroRexModelParam());
            // Optional input; when nothing is connected, ReadInput starts from a new model.
            inputManager[2].Optional = true;

            inputManager.AddBooleanParameter(NorrorexModel.ReferenceParameter_Name,
                NorrorexModel.ReferenceParameter_NickName,
                NorrorexModel.ReferenceParameter_Description,
                GH_ParamAccess.item,
                true
            );
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager outputManager)
        {
            outputManager.AddParameter(new NorroRexModelParam());
        }
        protected override void SolveInstance(IGH_DataAccess dataAccess)
        {
            InputParameters input = ReadInput(dataAccess);

            DalraVan.ModelObjects.General.NorroRexModel model = AddObjectsToModel(input);

            FillOutput(new NorroRexModelType(model), dataAccess);
        }

        private InputParameters ReadInput(IGH_DataAccess dataAccess)
        {
            NorroRexModel model = null;

            bool success;
            // success combines only the two tree reads; the result of reading the optional model
            // at index 2 is ignored.
            success = dataAccess.GetDataTree(0, out Grasshopper.Kernel.Data.GH_Structure<Pangolin.DataTypes.CSModelObjectType> objectsTree);
            success &= dataAccess.GetDataTree(1, out Grasshopper.Kernel.Data.GH_Structure<Grasshopper.Kernel.Types.GH_String> nameTree);
            dataAccess.GetData(2, ref model);

            model = model ?? new NorroRexModel();

            // Objects go straight into the model here, even if success later turns out false.
            // Items that are not CSModelObjectType, or are invalid, are skipped.
            foreach (IGH_Goo goo in objectsTree)
            {
                if (goo is CSModelObjectType cSModelObjectType && cSModelObjectType.IsValid)
                {

                    model.Add(cSModelObjectType.Value as ModelObject);
                }
            }

            // Defaults to true, matching the parameter's registered default.
            bool collectReferences = true;
            dataAccess.GetData(3, ref collectReferences);

            var objects = new List<ModelObject>();

            if (success)
            {
                return new InputParameters()
                {
                    Name = nameTree.FlattenData().FirstOrDefault()?.Value ?? model.Name,
                    Model = model,
                    Objects = objects,
                    CollectReferences = collectReferences,
                };
            }

            // A null result makes AddObjectsToModel return a fresh empty model, discarding the
            // incoming model and the objects added above.
            return null;
        }
        private NorroRexModel AddObjectsToModel(InputParameters input)
        {
            if (input == null)
            {
                return new NorroRexModel();
            }
            else
            {
                NorroRexModel model = input.Model ?? new NorroRexModel();
                // The name is set before the fix-up and reference collection, and those calls run
                // only after all objects are in the model.
                model.Name = input.Name;
                model.Add(input.Objects);
                model.FixHangingPortionItems();
                // References are collected only when input 3 is true.
                if (input.CollectReferences)
                {
                    NorroRexModelReferenceHandler.CollectAndAddModelObjectReferences(model);
                }
                return model;
            }
        }
        private void FillOutput(NorroRexModelType model, IGH_DataAccess dataAccess)
        {
            dataAccess.SetData(0, model);
        }
    }
}
