/*
 * Enumerates column kinds; eUnknown comes first and is therefore the enum's default value.
 */
using System.Data.Common;


namespace Ralvolio.Core.DataAccess
{
    public enum ColumnType
    {
        eUnknown,
        eDateTimeOffset,
        eGeography,
        eImage,
        eText,
        eChar,
        eInt,
        eFloat,
        eDateTime,
        eVarchar
    }
}
