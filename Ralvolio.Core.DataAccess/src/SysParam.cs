/*
 * Loads and saves rows of the SYS_PARAM table, where a part and a name identify each row and each
 * row carries a description, a default value and a stored value. SysParam is an immutable value
 * for one row, and SysParamSerializer turns rows into SysParam values and back. The serializer
 * opens a fresh connection scope for each call. Reading can fetch the whole table grouped into
 * nested dictionaries, or a single row by part and name; saving inserts or updates one row.
 * Failures while a command runs are rethrown as SysParamSerializerException carrying only the
 * message.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;


namespace Ralvolio.Core.DataAccess
{
    /// <summary>
    /// One SYS_PARAM row; ParamOverrideValue holds the PARAM_VALUE column.
    /// </summary>
    public struct SysParam
    {
        /// <summary>
        /// The : this() call zero-initializes the struct before the properties are assigned. A
        /// SysParam made with default instead has null in all five properties, not empty strings.
        /// </summary>
        public SysParam(string part, string name, string description, string defaultValue, string overrideValue) : this()
        {
            ParamPart = part;
            ParamName = name;
            ParamDescription = description;
            ParamDefaultValue = defaultValue;
            ParamOverrideValue = overrideValue;
        }

        public string ParamPart { get; }
        public string ParamName { get; }
        public string ParamDescription { get; }
        public string ParamDefaultValue { get; }
        public string ParamOverrideValue { get; }
    }

    public class SysParamSerializer
    {
        private IConnectionScopeProvider m_ConnectionScopeProvider;

        public SysParamSerializer(IConnectionScopeProvider sqlConnectionScopeProvider)
        {
            // A null provider is rejected here, so the methods use the field without checking it.
            if (sqlConnectionScopeProvider == null)
            {
                throw new ArgumentNullException(nameof(sqlConnectionScopeProvider));
            }

            m_ConnectionScopeProvider = sqlConnectionScopeProvider;
        }

        /// <summary>
        /// Result is grouped by PARAM_PART and then by PARAM_NAME. A NULL part or name reads as an
        /// empty string.
        /// </summary>
        public Dictionary<string, Dictionary<string, SysParam>> GetAllSysParams()
        {
            // The outer key is the part and the inner key is the name. Both use the default string
            // comparer, so 'Main' and 'main' become separate entries. An empty table gives an
            // empty outer dictionary.
            var sysParams = new Dictionary<string, Dictionary<string, SysParam>>();


            var GetAllSysParamsQuery = "" +
            "\r\n                            SELECT" + "\r\n                                PARAM_PART," + "\r\n                                PARAM_NAME," + "\r\n                                PARAM_DESC," + "\r\n                                PARAM_DEFAULT," + "\r\n                                PARAM_VALUE" + "\r\n                            FROM" + "\r\n                                SYS_PARAM" + "\r\n                            ";


            // Creating the scope and the command happens outside the try, so errors there are not
            // turned into SysParamSerializerException.
            using (var connectionScope = m_ConnectionScopeProvider.CreateConnectionScope())
            using (var command = connectionScope.Connection.CreateCommand(GetAllSysParamsQuery))
            {
                try
                {
                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            var partKey = reader.GetStringSafe(0, "");
                            var paramName = reader.GetStringSafe(1, "");

                            // An inner dictionary is created the first time a part appears, so
                            // every part in the result holds at least one name.
                            if (!sysParams.ContainsKey(partKey))
                            {
                                sysParams.Add(partKey, new Dictionary<string, SysParam>());
                            }

                            // Columns are read by position in SELECT order: 2 is the description,
                            // 3 the default and 4 the stored value.
                            var param = new SysParam(partKey, paramName, reader.GetStringSafe(2, ""), reader.GetStringSafe(3, ""), reader.GetStringSafe(4, ""));

                            // Dictionary.Add throws on a repeated name within a part, so duplicate
                            // rows end the whole load with a SysParamSerializerException.
                            sysParams[partKey].Add(paramName, param);
                        }
                    }

                    return sysParams;
                }
                catch (System.Exception e)
                {
                    // Only the message is kept; the original exception is not passed on as the
                    // inner exception.
                    throw new SysParamSerializerException(e.Message);
                }
            }
        }

        /// <summary>
        /// Returns null when no row matches. The nullable return lets callers tell a missing row
        /// apart from a row whose fields are all empty.
        /// </summary>
        public SysParam? GetSysParam(string paramPart, string paramName)
        {
            var GetSysParamQuery = "" +
            "\r\n                            SELECT" + "\r\n                                PARAM_DESC," + "\r\n                                PARAM_DEFAULT," + "\r\n                                PARAM_VALUE" + "\r\n                            FROM" + "\r\n                                SYS_PARAM" + "\r\n                            WHERE" + "\r\n                                PARAM_PART = @ParamPart" + "\r\n                                AND PARAM_NAME = @ParamName" + "\r\n                            ";


            var paramaters = new Dictionary<string, object>
            {
                {"@ParamPart", paramPart},
                {"@ParamName", paramName}
            };

            using (var connectionScope = m_ConnectionScopeProvider.CreateConnectionScope())
            using (var command = connectionScope.Connection.CreateCommand(GetSysParamQuery, paramaters))
            {
                try
                {
                    using (var reader = command.ExecuteReader())
                    {
                        // Only the first matching row is used, and null means no row exists. Part
                        // and name are returned as they were passed in, not as stored.
                        if (reader.Read())
                        {
                            return new SysParam(paramPart, paramName, reader.GetStringSafe(0, ""), reader.GetStringSafe(1, ""), reader.GetStringSafe(2, ""));
                        }

                        return null;
                    }
                }
                catch (System.Exception e)
                {
                    throw new SysParamSerializerException(e.Message);
                }
            }
        }

        public void SaveSysParam(SysParam param)
        {
            // MERGE updates a row with the same part and name or inserts a new one, so saving the
            // same param twice leaves a single row.
            var SaveSysParamQuery = "" +
            "\r\n                            MERGE " + "\r\n                                SYS_PARAM AS SYS_PARAM " + "\r\n                            USING" + "\r\n                                (SELECT @ParamPart, @ParamName, @Description, @DefaultValue, @ParamValue) " + "\r\n                                AS PAR (PARAM_PART, PARAM_NAME, PARAM_DESC, PARAM_DEFAULT, PARAM_VALUE) " + "\r\n                            ON (SYS_PARAM.PARAM_PART = PAR.PARAM_PART AND SYS_PARAM.PARAM_NAME = PAR.PARAM_NAME) " + "\r\n                            WHEN MATCHED THEN " + "\r\n                                UPDATE SET PARAM_DESC = PAR.PARAM_DESC, PARAM_DEFAULT = PAR.PARAM_DEFAULT, PARAM_VALUE = PAR.PARAM_VALUE " + "\r\n                            WHEN NOT MATCHED THEN " + "\r\n                                INSERT(PARAM_PART, PARAM_NAME, PARAM_DESC, PARAM_DEFAULT, PARAM_VALUE) " + "\r\n                                VALUES(PAR.PARAM_PART, PAR.PARAM_NAME, PAR.PARAM_DESC, PAR.PARAM_DEFAULT, PAR.PARAM_VALUE);" + "\r\n                            ";


            // Blank or whitespace-only text is stored as NULL, and it reads back as an empty
            // string through GetStringSafe.
            var paramDescription = !string.IsNullOrWhiteSpace(param.ParamDescription) ? param.ParamDescription : (object)DBNull.Value;
            var paramDefaultValue = !string.IsNullOrWhiteSpace(param.ParamDefaultValue) ? param.ParamDefaultValue : (object)DBNull.Value;
            // Every save writes all three text columns. A SysParam with an empty
            // ParamOverrideValue therefore clears a stored PARAM_VALUE to NULL instead of keeping
            // it.
            var paramOverrideValue = !string.IsNullOrWhiteSpace(param.ParamOverrideValue) ? param.ParamOverrideValue : (object)DBNull.Value;

            // Part and name are sent as given, with no blank check, and they are the keys the
            // MERGE matches on.
            var paramaters = new Dictionary<string, object>
            {
                {"@ParamPart", param.ParamPart},
                {"@ParamName", param.ParamName},
                {"@Description", paramDescription},
                {"@DefaultValue", paramDefaultValue},
                {"@ParamValue", paramOverrideValue}
            };


            using (var connectionScope = m_ConnectionScopeProvider.CreateConnectionScope())
            using (var command = connectionScope.Connection.CreateCommand(SaveSysParamQuery, paramaters))
            {
                try
                {
                    command.ExecuteNonQuery();
                }
                catch (System.Exception e) // We dont care what exception Connection may throw. We just want to pass it.
                {
                    throw new SysParamSerializerException(e.Message);
                }
            }
        }
    }
}
