/*
 * Exposes collected errors and warnings as separate read-only lists.
 */
using System.Collections.Generic;

namespace NorroRex.Serialization.CSDBDeserialization
{
    public interface IErrorLog
    {
        IReadOnlyList<IError> Errors { get; }
        IReadOnlyList<IError> Warnings { get; }
    }
}
