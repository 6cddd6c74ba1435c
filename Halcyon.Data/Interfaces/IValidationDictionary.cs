/*
 * Declares a store of key and message pairs with a count, an array of the pairs and an IsValid
 * flag.
 */
using System.Collections.Generic;

namespace Halcyon.Data.Interfaces
{
    public interface IValidationDictionary
    {
        void AddError(string key, string errorMessage);
        int ErrorCount { get; }
        KeyValuePair<string, string>[] GetErrors();
        bool IsValid { get; }
    }
}
