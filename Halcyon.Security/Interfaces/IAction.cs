/*
 * Exposes read-only descriptive text for an action's category, group and type.
 */
using System;

namespace Halcyon.Security.Interfaces
{
    public interface IAction
    {
        String CategoryDescription { get; }
        String GroupDescription { get; }
        String TypeDescription { get; }
    }
}
