/*
 * Declares a check that maps a subject of type T to a ValidationResult holding error and warning
 * lists of type Q and a list of exceptions.
 */
using System;
using System.Collections.Generic;

namespace DalraVan.Validation
{
    public abstract class Specification<T, Q>
    {
        public abstract ValidationResult<Q> Check(T subject);
    }
    public class ValidationResult<Q>
    {
        public List<Q> Errors
        {
            get;
        }
        public List<Q> Warnings
        {
            get;
        }
        public List<Exception> Exceptions
        {
            get;
        }
    }
}
