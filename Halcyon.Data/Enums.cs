/*
 * Defines the data layer's option enums. Many FieldMappings and ValidationMode names are aliases
 * that share one underlying value, so code that receives them sees only the number, never which
 * name was written.
 */
using System;

namespace Halcyon.Data
{
    [Flags]
    public enum FieldMappings
    {
        Key = 1,
        Fields = 2,
        Navigation = 4,
        Paging = 8,
        Identity = Key,
        PrimaryKey = Key,
        All = Fields,
        FullRecord = Fields,
        Insert = Fields,
        Standard = Key | Fields,
        Select = Key | Fields,
        Read = Key | Fields,
        /// <summary>
        /// DateStringsOnly has the same value as Standard, Select and Read (3), so no flag test can
        /// tell it apart from them.
        /// </summary>
        DateStringsOnly = Key | Fields,
        Expanded = Key | Fields | Navigation,
        Paged = Key | Fields | Paging
    }

    public enum PoolGroupState
    {
        Active = 1,
        Idle = 2,
        Disabled = 4
    }

    public enum ValidationMode : short
    {
        Add = 0,
        Delete = 1,
        Edit = 2,
        Create = Add,
        Insert = Add,
        InsertAll = Add,
        Modify = Edit,
        Update = Edit,
        UpdateAll = Edit
    }
}
