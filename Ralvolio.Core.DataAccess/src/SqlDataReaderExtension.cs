using System;
using System.Data;
using System.Data.Common;

namespace Ralvolio.Core.DataAccess
{
    /// <summary>
    /// Provides some extension methods for the
    /// SqlDataReader class.
    /// </summary>
    public static class SqlDataReaderExtension
    {
        /// <summary>
        /// Gets the value from a given column index and returns the default value instead of
        /// throwing a SqlNullValueException on error.
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="columnIndex"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public static T GetValueSafeWithDefault<T>(this DbDataReader reader, int columnIndex, T defaultValue) where T : IConvertible
        {
            // A database NULL gives the default value rather than an exception.
            if (reader.IsDBNull(columnIndex)) // checks if DataReader holds NULL value
            {
                return defaultValue;
            }
            else
            {
                // When the column type differs from T, the value is converted; for example a
                // decimal column read as int gives 3 from 3.0. If the conversion fails, the
                // default value is returned instead of throwing.
                if (reader.GetFieldType(columnIndex) != typeof(T))
                {
                    try
                    {
                        return (T)Convert.ChangeType(reader.GetValue(columnIndex), typeof(T));
                    }
                    catch (System.Exception)
                    {
                        return defaultValue;
                    }
                }
                else
                {
                    return reader.GetFieldValue<T>(columnIndex);
                }
            }
        }

        /// <summary>
        /// A NULL or unconvertible value gives an empty string unless another default is passed;
        /// passing null lets callers tell a missing value apart from an empty one.
        /// </summary>
        public static string GetStringSafe(this DbDataReader reader, int columnIndex, String defaultValue = "")
        {
            return reader.GetValueSafeWithDefault(columnIndex, defaultValue);
        }

        public static double GetDoubleSafe(this DbDataReader reader, int columnIndex)
        {
            return reader.GetValueSafeWithDefault(columnIndex, 0.0);
        }

        public static Int64 GetLongSafe(this DbDataReader reader, int columnIndex)
        {
            return reader.GetValueSafeWithDefault(columnIndex, (Int64)0);
        }

        public static Int32 GetIntSafe(this DbDataReader reader, int columnIndex)
        {
            return reader.GetValueSafeWithDefault(columnIndex, 0);
        }

        public static bool GetBoolSafe(this DbDataReader reader, int columnIndex)
        {
            return reader.GetValueSafeWithDefault(columnIndex, false);
        }
    }
}
