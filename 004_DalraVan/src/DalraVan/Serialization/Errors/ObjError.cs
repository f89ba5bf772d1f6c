/*
 * An object-level error that wraps the exception raised while deserializing an object, together
 * with any attribute errors that led to it.
 */
using NorroRex.Serialization.CSDBDeserialization;
using DalraVan.ModelObjects.General;
using DalraVan.Serialization.Diff.DynamicDesc;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DalraVan.Serialization.Errors
{
    public class ObjError : IError
    {
        public ObjError(IOwnedInstance obj, DynamicObjDesc objDesc, Exception exception, IEnumerable<IError> attrErrors = null)
        {
            Obj = obj;
            ObjDesc = objDesc;
            Exception = exception;
            // The attribute errors are copied into a list here, so a lazy sequence such as a Skip
            // over the live error list is fixed at this moment. A null argument becomes an empty
            // list.
            AttrErrors = (attrErrors == null) ? new List<IError>() : attrErrors.ToList();
        }

        public DynamicObjDesc ObjDesc { get; private set; }

        public IOwnedInstance Obj { get; private set; }

        /// <summary>
        /// The message comes from the exception, so Exception must be non-null.
        /// </summary>
        public string Message => Exception.Message;

        public Exception Exception { get; private set; }
        public IReadOnlyList<IError> AttrErrors { get; private set; }

        public override string ToString() => $"Error: {Message} On object: {Obj.InstanceGuid} of type: {Obj.GetType().FullName}";
    }
}
