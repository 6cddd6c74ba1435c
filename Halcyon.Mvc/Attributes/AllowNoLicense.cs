using System;
namespace Halcyon.Mvc.Attributes
{
    /// <summary>
    /// Add this to a controller or action, to allow it to run without a valid licence 
    /// (for example when showing the licence info/entry pages)
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
    public sealed class AllowNoLicense : Attribute
    {}
}
