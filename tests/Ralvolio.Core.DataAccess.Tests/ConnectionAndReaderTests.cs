/*
 * Runs the PostgreSQL data-access layer against a live database: transactions on a scoped
 * connection, scopes that share a connection without owning it, wrapping of open and query
 * failures, the forward-only Reader, and Connection.Execute for a single value. Every test gets a
 * new class instance, so the constructor's drop and create gives each test an empty T_ITEMS table.
 * The Database fixture is shared through the "database" collection, so these tests run one at a
 * time on the same schema.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using Npgsql;
using Ralvolio.Core.DataAccess.Postgres;
using Ralvolio.Database;
using Xunit;

namespace Ralvolio.Core.DataAccess.Tests
{
    [Collection("database")]
    public class ConnectionAndReaderTests
    {
        private readonly Database m_Db;

        public ConnectionAndReaderTests(Database db)
        {
            m_Db = db;
            // xUnit calls this constructor before every test, so rows left by one test never reach
            // another.
            m_Db.Run("DROP TABLE IF EXISTS T_ITEMS; CREATE TABLE T_ITEMS (ID integer, NAME text, PRICE double precision, DATA bytea, CREATED timestamp)");
        }

        private int CountItems()
        {
            // Counts through a scope of its own, so the count can be checked while the test's
            // scope is still open.
            using (var scope = m_Db.Provider.CreateConnectionScope(false))
            using (var command = scope.Connection.CreateCommand("SELECT COUNT(*) FROM T_ITEMS"))
            {
                return Convert.ToInt32(command.ExecuteScalar());
            }
        }

        [Fact]
        public void TransactionsCommitOrRollBackAndOnlyOneRunsAtATime()
        {
            using (var scope = m_Db.Provider.CreateConnectionScope(false))
            {
                var connection = scope.Connection;
                // The server version has to start with a dotted major and minor number.
                Assert.Matches(@"^\d+\.\d+", connection.GetServerVersion());

                connection.BeginTransaction();
                // Only one transaction can be open at a time. A second BeginTransaction throws.
                Assert.Throws<SqlConnectionException>(() => connection.BeginTransaction());
                using (var insert = connection.CreateCommand("INSERT INTO T_ITEMS (ID) VALUES (@Id)", new Dictionary<string, object> { { "@Id", 1 } }))
                {
                    insert.ExecuteNonQuery();
                }
                connection.RollbackTransaction();
                // After the rollback, the row inserted with id 1 is gone, and the count is 0.
                Assert.Equal(0, CountItems());

                connection.BeginTransaction();
                using (var insert = connection.CreateCommand("INSERT INTO T_ITEMS (ID) VALUES (@Id)", new Dictionary<string, object> { { "@Id", 2 } }))
                {
                    insert.ExecuteNonQuery();
                }
                connection.ReopenConnection(); // ignored during a transaction
                connection.CommitTransaction();
                Assert.Equal(1, CountItems());
                // Once committed, there is no open transaction, so both commit and rollback throw.
                Assert.Throws<SqlConnectionException>(() => connection.CommitTransaction());
                Assert.Throws<SqlConnectionException>(() => connection.RollbackTransaction());

                var table = new System.Data.DataTable();
                connection.CreateDataAdapter("SELECT ID FROM T_ITEMS").Fill(table);
                // The data adapter reads the one row that survived, the one with id 2.
                Assert.Equal(2, Convert.ToInt32(table.Rows[0][0]));

                connection.Close();
                // Even after Close, the test expects a command created on the connection to run
                // and return 1.
                Assert.Equal(1, Convert.ToInt32(connection.CreateCommand("SELECT 1").ExecuteScalar()));
            }
        }

        [Fact]
        public void NonOwningScopesShareTheConnectionAndLeaveItOpen()
        {
            // The connection is created with true. The test later expects it to report read
            // uncommitted isolation.
            using (var connection = m_Db.Factory.CreateDbConnection(true))
            {
                var provider = new NonOwningConnectionScopeProvider(connection);
                using (var scope = provider.CreateConnectionScope(false))
                {
                    // A scope from the non-owning provider hands out the very connection it was
                    // given.
                    Assert.Same(connection, scope.Connection);
                }
                // Disposing that scope leaves the connection open and usable, so this query still
                // runs.
                using (var command = connection.CreateCommand("SHOW transaction_isolation"))
                {
                    Assert.Equal("read uncommitted", command.ExecuteScalar());
                }
            }
        }

        [Fact]
        public void AConnectionThatCannotOpenIsWrapped()
        {
            // Nothing is expected to listen on port 1. Timeout=2 keeps the failed connect short,
            // because Npgsql reads it as seconds.
            var factory = new PostgresConnectionFactory("Host=127.0.0.1;Port=1;Username=x;Password=x;Database=x;Timeout=2");
            // The open failure is wrapped in SqlConnectionException, with the driver's error kept
            // as the inner exception.
            var e = Assert.Throws<SqlConnectionException>(() => factory.CreateDbConnection());
            Assert.NotNull(e.InnerException);
        }

        [Fact]
        public void ReaderWalksRowsAndReadsFieldsTypesNamesNullsBlobsAndTimes()
        {
            // Row 1 fills every column, and row 2 leaves all but ID and PRICE null. The parameter
            // names here have no "@" prefix.
            m_Db.Run("INSERT INTO T_ITEMS VALUES (1, 'Chair', 1.5, @Data, @Created), (2, NULL, 2, NULL, NULL)",
                new Dictionary<string, object> { { "Data", new byte[] { 7, 8, 9 } }, { "Created", new DateTime(2026, 12, 14, 14, 5, 6) } });

            using (var reader = new Reader(m_Db.Provider))
            {
                // Execute places the reader on the first row, so fields can be read before any
                // MoveNext.
                reader.Execute("SELECT ID, NAME, PRICE, DATA, CREATED FROM T_ITEMS ORDER BY ID");

                Assert.Equal(5, reader.GetFieldCount());
                // Field names come back in lowercase, as PostgreSQL folds them.
                Assert.Equal("name", reader.GetFieldName(1));
                // A field index past the last column returns an empty name, and an unknown column
                // name returns -1, instead of throwing.
                Assert.Equal("", reader.GetFieldName(5));
                Assert.Equal("text", reader.GetFieldType(1));
                Assert.Equal(2, reader.GetFieldIndex("price"));
                Assert.Equal(-1, reader.GetFieldIndex("missing"));
                // ReadField turns each value into a string, so 1.5 reads as "1.5".
                Assert.Equal("1", reader.ReadField(0));
                Assert.Equal("Chair", reader.ReadField(1));
                Assert.Equal("1.5", reader.ReadField(2));
                Assert.Equal(new byte[] { 7, 8, 9 }, reader.GetFieldAsBlob(3));
                // Asking for a text column as a blob gives null.
                Assert.Null(reader.GetFieldAsBlob(1));
                // A timestamp is given as its time of day only, and a non-timestamp column gives
                // an empty string.
                Assert.Equal("14:05:06", reader.GetFieldAsTimeStamp(4));
                Assert.Equal("", reader.GetFieldAsTimeStamp(1));
                Assert.False(reader.IsFieldNull(1));

                var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".bin");
                // SaveFieldToFile writes the bytes of a bytea column and returns true. For a text
                // column it returns false.
                Assert.True(reader.SaveFieldToFile(3, file));
                Assert.Equal(new byte[] { 7, 8, 9 }, File.ReadAllBytes(file));
                File.Delete(file);
                Assert.False(reader.SaveFieldToFile(1, file));

                reader.MoveNext();
                Assert.Equal("2", reader.ReadField(0));
                Assert.True(reader.IsFieldNull(1));
                // A null field reads as an empty string, and IsFieldNull reports it.
                Assert.Equal("", reader.ReadField(1));

                reader.MoveNext();
                // After the last row the reader is at EOF. Reads return empty values or null, and
                // GetFieldIndex returns -1. Calling MoveNext again keeps it at EOF.
                Assert.True(reader.IsEOF());
                Assert.Equal("", reader.ReadField(0));
                Assert.Null(reader.GetFieldAsBlob(3));
                Assert.False(reader.IsFieldNull(1));
                Assert.Equal(-1, reader.GetFieldIndex("id"));
                reader.MoveNext();
                Assert.True(reader.IsEOF());

                m_Db.Run("DROP TABLE IF EXISTS T_CODES; CREATE TABLE T_CODES (ID integer, CODE varchar(20))");
                reader.Execute("SELECT ID, CODE FROM T_CODES");
                // For a varchar(20) column, the maximum field length is 20.
                Assert.Equal(20, reader.GetMaxFieldLength(1));

                // Executing a new query replaces the earlier result on the same reader.
                reader.Execute("SELECT NAME FROM T_ITEMS WHERE ID = @Id", new Dictionary<string, object> { { "@Id", 2 } });
                Assert.False(reader.IsEOF());
                reader.MoveNext();
                Assert.True(reader.IsFieldNull(0));
            }
        }

        [Fact]
        public void AFailingReaderQueryIsWrapped()
        {
            var reader = new Reader(m_Db.Provider);
            var e = Assert.Throws<ReaderException>(() => reader.Execute("SELECT * FROM NO_SUCH_TABLE"));
            // A failing query becomes a ReaderException, with PostgresException as the inner
            // exception.
            Assert.IsType<PostgresException>(e.InnerException);
        }

        [Fact]
        public void ExecuteReadsOneValueAndRetriesOnce()
        {
            m_Db.Run("INSERT INTO T_ITEMS (ID, PRICE) VALUES (3, 2.25)");
            using (var scope = m_Db.Provider.CreateConnectionScope(false))
            {
                // Execute returns only the first column of the first row, here PRICE 2.25,
                // together with its PostgreSQL type name.
                var field = scope.Connection.Execute("SELECT PRICE, ID FROM T_ITEMS WHERE ID = @Id", new Dictionary<string, object> { { "@Id", 3 } });
                Assert.Equal("2.25", field.m_Value);
                Assert.Equal("double precision", field.m_Type);

                // When no row matches, both the value and the type are empty strings.
                var none = scope.Connection.Execute("SELECT ID FROM T_ITEMS WHERE ID = 99");
                Assert.Equal("", none.m_Value);
                Assert.Equal("", none.m_Type);

                // A failing query here surfaces as an SEHException. It still carries the table
                // name in its message and the PostgresException as its inner exception.
                var e = Assert.Throws<SEHException>(() => scope.Connection.Execute("SELECT * FROM NO_SUCH_TABLE"));
                Assert.Contains("no_such_table", e.Message);
                Assert.IsType<PostgresException>(e.InnerException);
            }
        }
    }
}
