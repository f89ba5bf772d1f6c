/*
 * Base for Grasshopper persistent parameters whose goo type T wraps a model object Q, which each
 * goo exposes through Value. It reports the stored objects through OwnedCSObjects. It keeps itself
 * in the Parameters list of the IOController for the root of whichever document holds it, and
 * updates that list when it is added, moved or removed. The set-value prompts accept without
 * changing anything.
 */
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Pangolin.DataTypes;
using Pangolin.Util;
using DalraVan.ModelObjects.General;

namespace Pangolin.Parameters;

public abstract class BaseCSParam<T,Q> : GH_PersistentParam<T>, IGHDocumentRootAware, IO_ModelObjectOwner  where T : BaseCSType<Q> where Q : class, IModelObject
{
    public GH_Document GH_DocumentRoot => OnPingDocument().GetRootDocument();

    /// <summary>
    /// Deferred projection of every item in PersistentData, across all branches, to its wrapped
    /// object; data arriving through wires is not included.
    /// </summary>
    public IEnumerable<IModelObject> OwnedCSObjects => PersistentData.Select(o=>o.Value);

    protected BaseCSParam(string name, string nickname, string description, string category, string subcategory, GH_ParamAccess access)
        : base(name, nickname, description, category, subcategory) {
        Access = access;
    }

    #region I/O
    
    public override bool Write(GH_IO.Serialization.GH_IWriter writer) {
        return base.Write(writer);
    }

    public override bool Read(GH_IO.Serialization.GH_IReader reader) {
        return  base.Read(reader);
    }

    #endregion

    #region Collect Data
    protected override void OnVolatileDataCollected() {
        base.OnVolatileDataCollected();
    }

    /// <summary>
    /// Accepts and leaves value as it was, so the set-one menu action changes nothing.
    /// </summary>
    protected override GH_GetterResult Prompt_Singular(ref T value) {
        
        return GH_GetterResult.accept;
    }

    protected override GH_GetterResult Prompt_Plural(ref List<T> values) {
        return GH_GetterResult.accept;
    }

    protected override bool Prompt_ManageCollection(GH_Structure<T> values) {
        return false;
    }
    #endregion

    #region Document Management

    /// <summary>
    /// Because of the null-conditional chain, registration does nothing when the root has no
    /// controller or no list.
    /// </summary>
    public override void AddedToDocument(GH_Document document) {
        IOController.GetInstance(document.GetRootDocument())?.Parameters?.Add(this);
        base.AddedToDocument(document);
    }

    public override void MovedBetweenDocuments(GH_Document oldDocument, GH_Document newDocument) {
        IOController.GetInstance(oldDocument.GetRootDocument())?.Parameters?.Remove(this);
        IOController.GetInstance(newDocument.GetRootDocument())?.Parameters?.Add(this);
        base.MovedBetweenDocuments(oldDocument, newDocument);
    }

    public override void RemovedFromDocument(GH_Document document) {
        IOController.GetInstance(document.GetRootDocument())?.Parameters?.Remove(this);
        base.RemovedFromDocument(document);
    }

    #endregion
}
