/*
 * Exercises the in-memory schema model (MetaInfo, MetaTable, TableInfo, ColumnInfo), the
 * column-type code mapping, number formatting, null-tolerant reader getters and BlobSaver. Only
 * the reader test touches the shared database; the others build their objects directly.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using Ralvolio.Core;
using Xunit;

namespace Ralvolio.Core.DataAccess.Tests
{
    /// <summary>
    /// Joining the "database" collection makes xUnit pass in the shared Database fixture and run
    /// these tests serially with the other classes in that collection.
    /// </summary>
    [Collection("database")]
    public class MetaAndFormattingTests
    {
        private readonly Database m_Db;

        public MetaAndFormattingTests(Database db)
        {
            m_Db = db;
        }

        /// <summary>
        /// The one English label set is reused by every table and column the helpers build, so it
        /// satisfies the non-null label rule.
        /// </summary>
        private static readonly Dictionary<Language, string> Labels = new Dictionary<Language, string> { { Language.EN, "Name" } };

        /// <summary>
        /// Builds a table whose columns all take type code 12, which the first test expects to read
        /// back as eVarchar; only a column named "ID" is flagged primary.
        /// </summary>
        private static MetaTable Table(string name, params string[] columns)
        {
            var list = new List<MetaColumn>();
            foreach (var column in columns)
            {
                list.Add(new MetaColumn(new ColumnInfo(column, Labels, 12, 50, column == "ID", false, false)));
            }
            return new MetaTable(new TableInfo(name, null, Labels), list);
        }

        [Fact]
        public void MetaInfoFindsTablesAndColumnsAndRefusesWhatItCannotHold()
        {
            var meta = new MetaInfo(new List<MetaTable> { Table("ORDERS", "ID", "NAME"), Table("ITEMS", "ID") });

            Assert.Equal(ColumnType.eVarchar, meta.GetTable("ORDERS").GetColumnInfo("NAME").Type);
            Assert.Equal("Varchar", meta.GetTable("ORDERS").GetColumnInfo("NAME").TypeName);
            Assert.True(meta.GetTable("ORDERS").GetColumnInfo("ID").IsPrimary);
            Assert.Equal(2, new List<TableInfo>(meta.GetAllTableInfo()).Count);
            Assert.Throws<MetaInfoException>(() => meta.GetTable("NONE"));
            Assert.Throws<MetaInfoException>(() => meta.GetTable("ITEMS").GetColumn("NAME"));

            // Empty or null table lists, duplicate table names, tables without columns or with
            // repeated columns, and names that are empty or start with a space all throw
            // MetaInfoException.
            Assert.Throws<MetaInfoException>(() => new MetaInfo(new List<MetaTable>()));
            Assert.Throws<MetaInfoException>(() => new MetaInfo(null));
            Assert.Throws<MetaInfoException>(() => new MetaInfo(new List<MetaTable> { Table("A", "ID"), Table("A", "ID") }));
            Assert.Throws<MetaInfoException>(() => Table("B"));
            Assert.Throws<MetaInfoException>(() => Table("B", "ID", "ID"));
            Assert.Throws<MetaInfoException>(() => new TableInfo("", null, Labels));
            Assert.Throws<MetaInfoException>(() => new TableInfo(" T", null, Labels));
            Assert.Throws<MetaInfoException>(() => new TableInfo("T", null, null));
            Assert.Throws<MetaInfoException>(() => new ColumnInfo(" C", Labels, ColumnType.eInt, 4, false, true, false));
            Assert.Throws<MetaInfoException>(() => new ColumnInfo("C", null, ColumnType.eInt, 4, false, true, false));
        }

        [Fact]
        public void ColumnTypeConverterMapsCodesAndNames()
        {
            // These pin the code-to-type mapping as the converter defines it; any code it does not
            // know, such as 42, falls to eUnknown.
            Assert.Equal(ColumnType.eInt, ColumnTypeConverter.FromInt(-5));
            Assert.Equal(ColumnType.eDateTimeOffset, ColumnTypeConverter.FromInt(-155));
            Assert.Equal(ColumnType.eImage, ColumnTypeConverter.FromInt(-4));
            Assert.Equal(ColumnType.eFloat, ColumnTypeConverter.FromInt(6));
            Assert.Equal(ColumnType.eUnknown, ColumnTypeConverter.FromInt(42));
            Assert.Equal("DateTime", ColumnTypeConverter.ToString(ColumnTypeConverter.FromInt(11)));
            Assert.Equal("Unknown", ColumnTypeConverter.ToString(ColumnType.eUnknown));
        }

        [Fact]
        public void FormatterWritesNumbersWithADotInAnyCulture()
        {
            // The culture is switched to de-DE, which uses a comma as its decimal separator, so a
            // dot in the output shows the formatter ignores the thread culture. The finally block
            // restores the culture for later tests on the thread.
            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                var formatter = new DefaultDbEntryFormatter();
                Assert.Equal("1.5", formatter.ToRalvolioFormat(1.5));
                Assert.Equal("2.25", formatter.ToRalvolioFormat(2.25m));
                Assert.Equal("0.5", formatter.ToRalvolioFormat(0.5f));
                // Null becomes an empty string, and an integer keeps no decimal part.
                Assert.Equal("", formatter.ToRalvolioFormat(null));
                Assert.Equal("7", formatter.ToRalvolioFormat(7));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void SafeReadsGiveDefaultsForNullsAndConvertOtherTypes()
        {
            // The query uses PostgreSQL casts to return one row whose columns are null text,
            // numeric, text, bigint, boolean and double in that order.
            using (var scope = m_Db.Provider.CreateConnectionScope(false))
            using (var command = scope.Connection.CreateCommand("SELECT NULL::text, 3.0::numeric, 'x'::text, 5::bigint, true, 2.5::float8"))
            using (var reader = command.ExecuteReader())
            {
                // Read must come first to place the reader on that single row.
                reader.Read();
                // A null column yields the getter's default: "" unless another default such as
                // null is passed, and 0.0 for doubles. A numeric 3.0 converts to 3, while text "x"
                // yields 0 instead of throwing.
                Assert.Equal("", reader.GetStringSafe(0));
                Assert.Null(reader.GetStringSafe(0, null));
                Assert.Equal(3, reader.GetIntSafe(1));
                Assert.Equal(0, reader.GetIntSafe(2));
                Assert.Equal(5L, reader.GetLongSafe(3));
                Assert.True(reader.GetBoolSafe(4));
                Assert.Equal(2.5, reader.GetDoubleSafe(5));
                Assert.Equal(0.0, reader.GetDoubleSafe(0));
            }
        }

        [Fact]
        public void BlobSaverOverwritesTheFile()
        {
            // A GUID file name keeps parallel runs from sharing the file, and the four bytes
            // written first show that a shorter save replaces the whole content.
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".bin");
            File.WriteAllBytes(file, new byte[] { 1, 2, 3, 4 });
            Assert.True(BlobSaver.Save(new byte[] { 9 }, file));
            Assert.Equal(new byte[] { 9 }, File.ReadAllBytes(file));
            File.Delete(file);
        }
    }
}
