/*
 * Builds an in-memory model of the database's meta tables. MetaLoader reads every column row and
 * every table row from the META_* tables over one connection and groups the columns by table name.
 * It then wraps each table and its columns into a MetaTable, and MetaInfo indexes those tables by
 * name. Columns must be loaded before tables, because each table row looks up its column list by
 * name. ColumnInfo and TableInfo validate names and labels on construction, and load and lookup
 * failures are rethrown as MetaInfoException.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;

namespace Ralvolio.Core.DataAccess
{
    /// <summary>
    /// Describes one column. Labels is stored by reference, so the dictionary passed in is shared
    /// with the caller. TypeName is never passed in; it is always derived from Type through
    /// ColumnTypeConverter.ToString.
    /// </summary>
    public struct ColumnInfo
    {
        public readonly string ColumnName;
        public readonly Dictionary<Language, string> Labels;
        public readonly ColumnType Type;
        public readonly string TypeName;
        public readonly int Size;
        public readonly bool IsPrimary;
        public readonly bool IsNullable;
        public readonly bool HasAutoIncrement;

        /// <summary>
        /// Takes the raw integer type from the meta tables and maps it through FromInt. For
        /// example, type 4 gives Type eInt and TypeName "Int", while an unlisted code such as 8
        /// gives eUnknown and "Unknown".
        /// </summary>
        public ColumnInfo(string columnName, Dictionary<Language, string> labels, int type, int size, bool isPrimary, bool isNullable, bool hasAutoIncrement)
        {
            // A name that is null, empty or starts with a space is rejected. GetStringSafe turns a
            // NULL COLUMN_NAME into an empty string, so such rows fail here rather than producing
            // a nameless column.
            if (string.IsNullOrEmpty(columnName) || columnName.StartsWith(" "))
            {
                throw new MetaInfoException("Invalid Column Name");
            }
            else if (labels == null)
            {
                throw new MetaInfoException("Invalid Column Labels");
            }

            this.ColumnName = columnName;
            this.Labels = labels;
            this.Type = ColumnTypeConverter.FromInt(type);
            this.TypeName = ColumnTypeConverter.ToString(this.Type);
            this.Size = size;
            this.IsPrimary = isPrimary;
            this.IsNullable = isNullable;
            this.HasAutoIncrement = hasAutoIncrement;
        }

        /// <summary>
        /// Applies the same checks as the integer overload, but the caller supplies an already
        /// mapped ColumnType, so no code translation happens.
        /// </summary>
        public ColumnInfo(string columnName, Dictionary<Language, string> labels, ColumnType type, int size, bool isPrimary, bool isNullable, bool hasAutoIncrement)
        {
            if (string.IsNullOrEmpty(columnName) || columnName.StartsWith(" "))
            {
                throw new MetaInfoException("Invalid Column Name");
            }
            else if (labels == null)
            {
                throw new MetaInfoException("Invalid Column Labels");
            }

            this.ColumnName = columnName;
            this.Labels = labels;
            this.Type = type;
            this.TypeName = ColumnTypeConverter.ToString(type);
            this.Size = size;
            this.IsPrimary = isPrimary;
            this.IsNullable = isNullable;
            this.HasAutoIncrement = hasAutoIncrement;
        }
    }

    public static class ColumnTypeConverter
    {
        /// <summary>
        /// Translates an Internal Column Type to the Meta-Info Column Type. 
        /// </summary>
        /// <param name="columnType"></param>
        /// <returns></returns>
        public static ColumnType FromInt(int columnType)
        {
            // Several codes collapse to one type: -7, -6, -5, 4 and 5 all become eInt. Any code
            // without a case, such as 0 or 8, falls through to eUnknown, and -152 and -150 map to
            // eUnknown explicitly.
            switch (columnType)
            {
                case -155: return ColumnType.eDateTimeOffset;
                case -154: return ColumnType.eDateTime;
                case -152: return ColumnType.eUnknown;
                case -151: return ColumnType.eGeography;
                case -150: return ColumnType.eUnknown;
                case -11: return ColumnType.eVarchar;
                case -10: return ColumnType.eText;
                case -9: return ColumnType.eVarchar;
                case -8: return ColumnType.eChar;
                case -7: return ColumnType.eInt;
                case -6: return ColumnType.eInt;
                case -5: return ColumnType.eInt;
                case -4: return ColumnType.eImage;
                case -3: return ColumnType.eImage;
                case -2: return ColumnType.eImage;
                case -1: return ColumnType.eText;
                case 1: return ColumnType.eChar;
                case 2: return ColumnType.eFloat;
                case 3: return ColumnType.eFloat;
                case 4: return ColumnType.eInt;
                case 5: return ColumnType.eInt;
                case 6: return ColumnType.eFloat;
                case 7: return ColumnType.eFloat;
                case 9: return ColumnType.eDateTime;
                case 11: return ColumnType.eDateTime;
                case 12: return ColumnType.eVarchar;
                default: return ColumnType.eUnknown;
            }
        }

        /// <summary>
        /// Produces the text stored in ColumnInfo.TypeName. eUnknown, and any enum value without a
        /// case of its own, becomes "Unknown".
        /// </summary>
        public static string ToString(ColumnType type)
        {
            switch (type)
            {
                case ColumnType.eDateTimeOffset:
                    return "DateTimeOffset";
                case ColumnType.eGeography:
                    return "Geography";
                case ColumnType.eImage:
                    return "Image";
                case ColumnType.eText:
                    return "Text";
                case ColumnType.eChar:
                    return "Char";
                case ColumnType.eInt:
                    return "Int";
                case ColumnType.eFloat:
                    return "Float";
                case ColumnType.eDateTime:
                    return "DateTime";
                case ColumnType.eVarchar:
                    return "Varchar";
                default:
                    return "Unknown";
            }
        }
    }

    /// <summary>
    /// Holds one ColumnInfo. MetaTable keys these objects by their ColumnInfo.ColumnName.
    /// </summary>
    public class MetaColumn
    {
        public readonly ColumnInfo Info;

        public MetaColumn(ColumnInfo info)
        {
            this.Info = info;
        }
    }

    /// <summary>
    /// Table lookup keyed by TableInfo.TableName with the dictionary's default string comparison,
    /// so table names match case-sensitively.
    /// </summary>
    public class MetaInfo: IEnumerable<MetaTable>
    {
        private readonly Dictionary<String, MetaTable> m_MetaTables;

        public MetaInfo(List<MetaTable> metaTables)
        {
            // A null or empty list is rejected up front, so a constructed MetaInfo always holds at
            // least one table.
            if(metaTables == null || metaTables.Count == 0)
            {
                throw new MetaInfoException("MetaTables are empty or null");
            }
            // ToDictionary throws on a duplicate table name, so two tables with the same name fail
            // construction with "Invalid list of MetaTables" and the original error as the inner
            // exception.
            try
            {
                m_MetaTables = metaTables.ToDictionary(metaTable => metaTable.Info.TableName, metaTable => metaTable);
            }
            catch(System.Exception e)
            {
                throw new MetaInfoException("Invalid list of MetaTables", e);
            }
        }

        /// <summary>
        /// An unknown name surfaces as MetaInfoException wrapping KeyNotFoundException, and a null
        /// name as MetaInfoException wrapping ArgumentNullException. GetTableInfo inherits both
        /// behaviors.
        /// </summary>
        public MetaTable GetTable(String tableName)
        {
            try
            {
                return m_MetaTables[tableName];
            }
            catch(System.Exception e)
            {
                throw new MetaInfoException(e.Message, e);
            }
        }

        /// <summary>
        /// Returns the dictionary's own value collection rather than a copied list, in whatever
        /// order the dictionary yields.
        /// </summary>
        public IEnumerable<MetaTable> GetAllTables()
        {
            return m_MetaTables.Values;
        }

        public TableInfo GetTableInfo(String tableName)
        {
            return GetTable(tableName).Info;
        }

        public IEnumerable<TableInfo> GetAllTableInfo()
        {
            return GetAllTables().Select(metaTable => metaTable.Info);
        }

        /// <summary>
        /// Both enumerators go through GetAllTables, so a foreach over a MetaInfo visits exactly
        /// the tables GetAllTables returns.
        /// </summary>
        public IEnumerator<MetaTable> GetEnumerator()
        {
            return this.GetAllTables().GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }

    /// <summary>
    /// Inside this namespace the name Exception refers to the data-access base exception, not
    /// System.Exception. That is why the catch clauses in this file name System.Exception
    /// explicitly, so they catch every exception type.
    /// </summary>
    public class MetaInfoException : Exception
    {
        public MetaInfoException(string message) : base(message)
        {

        }

        public MetaInfoException(string message, System.Exception e) : base(message, e)
        {

        }
    }

    /// <summary>
    /// Creates and returns a MetaTableInfo Object.
    /// </summary>
    public class MetaLoader : Disposable
    {
        /// <summary>
        /// To communicate with the database
        /// </summary>
        private readonly SqlConnection m_SqlConnection;

        /// <summary>
        /// A null connection is rejected at once. The connection serves both load queries and is
        /// disposed by DoDispose.
        /// </summary>
        public MetaLoader(SqlConnection sqlConnection)
        {
            if(sqlConnection == null)
            {
                throw new ArgumentNullException("sqlConnection");
            }
            this.m_SqlConnection = sqlConnection;
        }

        /// <summary>
        /// Columns are loaded first because LoadAllIconsAndMetaTableLabels needs the per-table
        /// column lists. Both queries run on the same connection, one after the other.
        /// </summary>
        public MetaInfo LoadAllMetaTables()
        {
            Dictionary<string, List<MetaColumn>> metaColumns = LoadAllColumnInfos();
            return new MetaInfo(LoadAllIconsAndMetaTableLabels(metaColumns));
        }

        private List<MetaTable> LoadAllIconsAndMetaTableLabels(Dictionary<string, List<MetaColumn>> metaColumns)
        {
            // Pivots the per-language labels into one row per table, one column per language, and
            // takes the icon from the META_TABLE_RULE row whose rule id is 'TI'. The LEFT JOINs
            // keep tables that have no labels or no icon; those values then read as NULL. Result
            // column positions follow the outer SELECT list, not the order of the PIVOT IN list.
            String command = @"
                            SELECT TABLE_NAME, ICON, [DE], [FR], [IT], [EN], [NL], [ES], [HR]
                            FROM
                            (
                                SELECT LANGUAGE_ID, META_TABLE.TABLE_NAME, CAST(META_TABLE_RULE.TABLE_RULE_DESC AS VARCHAR(MAX)) AS ICON, CAST(TABLE_LABEL AS VARCHAR(MAX)) AS TABLE_LABEL 
                                FROM META_TABLE 
                                    LEFT JOIN META_TABLE_LABEL ON META_TABLE_LABEL.TABLE_NAME = META_TABLE.TABLE_NAME
		                            LEFT JOIN META_TABLE_RULE ON META_TABLE_RULE.TABLE_NAME = META_TABLE.TABLE_NAME AND META_TABLE_RULE.TABLE_RULE_ID = 'TI'
                            ) AS BASE_DATA
                            PIVOT
                            (
                              MAX(TABLE_LABEL)
                              FOR LANGUAGE_ID IN ([DE], [FR], [IT], [NL], [EN], [HR], [ES])
                            ) AS PIVOT_DATA
                            ";

            // Creating the command happens outside the try, so errors there are not wrapped. Any
            // failure while reading, including a table without column rows, is rethrown as
            // MetaInfoException with the same message.
            using (var sqlCommand = this.m_SqlConnection.CreateCommand(command))
            {
                try
                {
                    using (var dataReader = sqlCommand.ExecuteReader())
                    {
                        var metaTables = new List<MetaTable>();

                        while (dataReader.Read())
                        {
                            Dictionary<Language, string> labels = new Dictionary<Language, string>();
                            // Reader indices 2 to 8 follow the outer SELECT order DE, FR, IT, EN,
                            // NL, ES, HR. A missing label becomes an empty string through
                            // GetStringSafe's default.
                            labels.Add(Language.DE, dataReader.GetStringSafe(2));
                            labels.Add(Language.FR, dataReader.GetStringSafe(3));
                            labels.Add(Language.IT, dataReader.GetStringSafe(4));
                            labels.Add(Language.EN, dataReader.GetStringSafe(5));
                            labels.Add(Language.NL, dataReader.GetStringSafe(6));
                            labels.Add(Language.ES, dataReader.GetStringSafe(7));
                            labels.Add(Language.HR, dataReader.GetStringSafe(8));

                            // The icon uses a null default, so a table without a 'TI' rule gets
                            // Icon null rather than an empty string. A NULL table name becomes ""
                            // and is rejected by TableInfo.
                            var info = new TableInfo(
                                     dataReader.GetStringSafe(0), // TABLE_NAME
                                     dataReader.GetStringSafe(1, null), // ICON
                                     labels);

                            // The indexer throws KeyNotFoundException when a table has no rows in
                            // META_COLUMN, so a single column-less table makes the whole load
                            // fail.
                            metaTables.Add(new MetaTable(info, metaColumns[info.TableName]));
                        }
                        return metaTables;
                    }
                }
                catch (System.Exception e)
                {
                    throw new MetaInfoException(e.Message, e);
                }
            }            
        }

        private Dictionary<string, List<MetaColumn>> LoadAllColumnInfos()
        {
            // LABEL_DATA pivots labels by column name alone, so columns with the same name in
            // different tables get the same labels. MAX(ISPRIMARY) together with the GROUP BY
            // folds a column that appears in several indexes into one row, keeping the highest
            // ISPRIMARY among them.
            String command = @"
                            WITH LABEL_DATA AS 
                            (
                                SELECT 
                                    PIVOT_DATA.COLUMN_NAME, 
                                    [DE], [FR], [IT], [EN], [NL], [ES], [HR]
                                FROM
                                (
                                  SELECT 
                                    LANGUAGE_ID, COLUMN_NAME, CAST(COLUMN_LABEL AS VARCHAR(MAX)) AS COLUMN_LABEL 
                                  FROM
                                    META_COLUMN_LABEL
                                ) AS BASE_DATA
                                PIVOT
                                (
                                  MAX(COLUMN_LABEL)
                                  FOR LANGUAGE_ID IN ([DE], [FR], [IT], [NL], [EN], [HR], [ES])
                                ) AS PIVOT_DATA
                            ) 
                            SELECT
                                META_COLUMN.TABLE_NAME,
                                META_COLUMN.COLUMN_NAME,
                                META_COLUMN.COLUMN_TYPE,
                                META_COLUMN.COLUMN_SIZE,
                                MAX(META_INDEX.ISPRIMARY) AS ISPRIMARY,
                                META_COLUMN.NULLABLE,
                                META_COLUMN.AUTO_INCREMENT,
                                [DE], [FR], [IT], [EN], [NL], [ES], [HR]
                            FROM
                                META_COLUMN
                                LEFT JOIN LABEL_DATA ON LABEL_DATA.COLUMN_NAME = META_COLUMN.COLUMN_NAME
                                LEFT JOIN META_INDEX_COLUMN ON META_COLUMN.TABLE_NAME = META_INDEX_COLUMN.TABLE_NAME AND META_COLUMN.COLUMN_NAME = META_INDEX_COLUMN.COLUMN_NAME
                                LEFT JOIN META_INDEX ON META_INDEX_COLUMN.TABLE_NAME = META_INDEX.TABLE_NAME AND META_INDEX_COLUMN.INDEX_NAME = META_INDEX.INDEX_NAME
                            GROUP BY 
                                META_COLUMN.TABLE_NAME,
                                META_COLUMN.COLUMN_NAME,
                                META_COLUMN.COLUMN_TYPE,
                                META_COLUMN.COLUMN_SIZE,
                                META_COLUMN.NULLABLE,
                                META_COLUMN.AUTO_INCREMENT,
                                [DE], [FR], [IT], [EN], [NL], [ES], [HR]
            ";

            using (var sqlCommand = this.m_SqlConnection.CreateCommand(command))
            {
                try
                {
                    using (var dataReader = sqlCommand.ExecuteReader())
                    {
                        var allColumnInfos = new Dictionary<string, List<MetaColumn>>();

                        while (dataReader.Read())
                        {
                            String tableName = dataReader.GetStringSafe(0);

                            Dictionary<Language, string> labels = new Dictionary<Language, string>
                            {
                                { Language.DE, dataReader.GetStringSafe(7) },
                                { Language.FR, dataReader.GetStringSafe(8) },
                                { Language.IT, dataReader.GetStringSafe(9) },
                                { Language.EN, dataReader.GetStringSafe(10) },
                                { Language.NL, dataReader.GetStringSafe(11) },
                                { Language.ES, dataReader.GetStringSafe(12) },
                                { Language.HR, dataReader.GetStringSafe(13) }
                            };

                            // Each flag is true only when the value is exactly 1. A NULL, for
                            // example ISPRIMARY for a column in no index, reads as 0 through
                            // GetIntSafe and gives false.
                            var columnInfo = new ColumnInfo(
                                dataReader.GetStringSafe(1), // COLUMN_NAME
                                labels,                      // Labels
                                dataReader.GetIntSafe(2),    // COLUMN_TYPE 
                                dataReader.GetIntSafe(3),    // COLUMN_SIZE
                                dataReader.GetIntSafe(4) == 1,    // IS_PRIMARY
                                dataReader.GetIntSafe(5) == 1, // NULLABLE
                                dataReader.GetIntSafe(6) == 1  // AUTO_INCREMENT
                                );

                            List<MetaColumn> metaTableInfo;

                            // Rows are grouped by TABLE_NAME in reading order. For example, rows
                            // (T1, A), (T1, B), (T2, C) give T1 -> [A, B] and T2 -> [C].
                            if (!allColumnInfos.TryGetValue(tableName, out metaTableInfo))
                            {
                                metaTableInfo = new List<MetaColumn>();
                                allColumnInfos.Add(tableName, metaTableInfo);
                            }

                            metaTableInfo.Add(new MetaColumn(columnInfo));
                        }

                        return allColumnInfos;                        
                    }
                }
                catch (System.Exception e)
                {
                    throw new MetaInfoException(e.Message, e);
                }
            }            
        }

        /// <summary>
        /// Disposes the connection handed to the constructor, so the loader owns that connection.
        /// It must not be used after the loader is disposed.
        /// </summary>
        protected override void DoDispose()
        {
            this.m_SqlConnection?.Dispose();
        }
    }

    /// <summary>
    /// Holds one table's info plus its columns, keyed by column name with case-sensitive matching.
    /// </summary>
    public class MetaTable : IEnumerable<MetaColumn>
    {
        public readonly TableInfo Info;
        private readonly Dictionary<String, MetaColumn> m_MetaColumns;

        public MetaTable(TableInfo info, List<MetaColumn> metaColumns)
        {
            // A table must have at least one column; a null or empty list is rejected.
            if (metaColumns == null || metaColumns.Count == 0)
            {
                throw new MetaInfoException("Invalid Columns");
            }

            this.Info = info;

            // A duplicate column name throws inside ToDictionary and is rethrown as "Invalid list
            // of MetaColumns".
            try
            {
                m_MetaColumns = metaColumns.ToDictionary(metaColumn => metaColumn.Info.ColumnName, metaColumn => metaColumn);
            }
            catch (System.Exception e)
            {
                throw new MetaInfoException("Invalid list of MetaColumns", e);
            }
            
        }

        /// <summary>
        /// A missing or null name comes back as MetaInfoException wrapping the dictionary's
        /// exception. GetColumnInfo behaves the same way.
        /// </summary>
        public MetaColumn GetColumn(String columnName)
        {
            try
            {
                return m_MetaColumns[columnName];
            }
            catch (System.Exception e)
            {
                throw new MetaInfoException(e.Message, e);
            }
        }
        
        /// <summary>
        /// Like MetaInfo.GetAllTables, returns the dictionary's value collection, and both
        /// enumerators below go through it.
        /// </summary>
        public IEnumerable<MetaColumn> GetAllColumns()
        {
            return m_MetaColumns.Values;
        }

        public ColumnInfo GetColumnInfo(String columnName)
        {
            return GetColumn(columnName).Info;
        }

        public IEnumerable<ColumnInfo> GetAllColumnInfo()
        {
            return GetAllColumns().Select(metaColumn => metaColumn.Info);
        }

        public IEnumerator<MetaColumn> GetEnumerator()
        {
            return this.GetAllColumns().GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }

    /// <summary>
    /// Describes one table. Icon may be null, and Labels is shared by reference with the caller.
    /// </summary>
    public struct TableInfo
    {
        public readonly string TableName;
        public readonly string Icon;
        public readonly Dictionary<Language, string> Labels;

        public TableInfo(string tableName, string icon, Dictionary<Language, string> labels)
        {
            // Uses the same name rule as ColumnInfo: null, empty or leading-space names throw
            // MetaInfoException.
            if (string.IsNullOrEmpty(tableName) || tableName.StartsWith(" "))
            {
                throw new MetaInfoException("Invalid Table Name");
            }
            else if (labels == null)
            {
                throw new MetaInfoException("Invalid Table Labels");
            }

            this.TableName = tableName;
            this.Icon = icon;
            this.Labels = labels;
        }
    }
}
