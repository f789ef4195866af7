/*
 * Reads, checks, writes and deletes settings in the SYS_REPOSITORY table, where each entry is
 * addressed by environment, base key, section, key and user name. Reads go through scalar SQL
 * functions and writes through stored procedures, while the existence checks and the deletes run
 * inline SQL built in the method. Every public method builds a parameter dictionary, opens its own
 * connection scope from the provider, runs one command and disposes both before returning. No
 * state is shared between calls apart from the two fields set in the constructor. Errors raised
 * while a command runs are rethrown as RepositoryException, with the original as the inner
 * exception.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;



namespace Ralvolio.Core.DataAccess
{
    /// <summary>
    /// Typed read, write and delete access to SYS_REPOSITORY entries, keyed by environment, base
    /// key, section, key and user name. Each call opens and disposes its own connection scope.
    /// </summary>
    public class Repository
    {
        /// <summary>
        /// The environment that an environment argument of 0 resolves to in the read and check
        /// methods. It is not validated, so if it is itself 0, then 0 is what gets sent.
        /// </summary>
        private readonly int m_CurrentEnvironment;
        /// <summary>
        /// Gives a fresh connection scope for each call; it is never null after construction.
        /// </summary>
        private readonly IConnectionScopeProvider m_ConnectionScopeProvider;

        public Repository(IConnectionScopeProvider connectionScopeProvider, int currentEnvironment)
        {
            // Checking here makes a missing provider fail when the Repository is built rather than
            // at its first call.
            if (connectionScopeProvider == null)
            {
                throw new ArgumentNullException(nameof(connectionScopeProvider));
            }

            m_CurrentEnvironment = currentEnvironment;
            m_ConnectionScopeProvider = connectionScopeProvider;
        }

        /// <summary>
        /// With a Repository built for environment 3, an argument of 0 gives 3 and an argument of 5
        /// gives 5. Only the read and check methods call this; the write and delete methods send
        /// their environment as passed.
        /// </summary>
        private int GetEffectiveEnvironment(int environment)
        {
            // Environment 0 stands for the environment given to the constructor; any other value
            // is used as it is.
            return (environment == 0 ? m_CurrentEnvironment : environment);
        }

        public string GetValueAsString(int environment, string baseKey, string section, string key, string userName)
        {
            var query = "SELECT dbo.BGERP_UD_SYS_GetRepository(@Environment, @BaseKey, @Section, @Key, @Username)";
            // These keys must match the @ placeholders in the function call. The same five-entry
            // dictionary is repeated in each read and check method.
            var parameters = new Dictionary<string, object>
            {
                {"@Environment", GetEffectiveEnvironment(environment)},
                {"@Basekey", baseKey},
                {"@Section", section},
                {"@Key", key},
                {"@Username", userName}
            };

            // The using blocks sit outside the try, so a failure while creating the scope or the
            // command propagates as thrown, not as a RepositoryException. The command and then the
            // scope are disposed whether or not execution fails.
            using (var connectionScope = m_ConnectionScopeProvider.CreateConnectionScope())
            using (var command = connectionScope.Connection.CreateCommand(query, parameters))
            {
                try
                {
                    var result = command.ExecuteScalar();

                    // A NULL function result comes back as DBNull, which turns into an empty
                    // string here; a null result would throw and be wrapped as a
                    // RepositoryException.
                    return result.ToString();
                }
                catch (System.Exception e)
                {
                    throw new RepositoryException(e.Message, e);
                }
            }
        }

        /// <summary>
        /// Follows the same scope, command and wrapping order as GetValueAsString, with a different
        /// SQL function.
        /// </summary>
        public int GetValueAsInt(int environment, string baseKey, string section, string key, string userName)
        {
            var paramaters = new Dictionary<string, object>
            {
                {"@Environment", GetEffectiveEnvironment(environment)},
                {"@Basekey", baseKey},
                {"@Section", section},
                {"@Key", key},
                {"@Username", userName}
            };

            using (var connectionScope = m_ConnectionScopeProvider.CreateConnectionScope())
            using (var command = connectionScope.Connection.CreateCommand("SELECT dbo.BGERP_UD_SYS_GetRepositoryAsInt(@Environment, @BaseKey, @Section, @Key, @Username)", paramaters))
            {
                // Convert.ToInt32 accepts any IConvertible result. A decimal result is rounded to
                // even, so 2.5 gives 2, and a numeric string is parsed.
                try
                {
                    // A DBNull result makes Convert.ToInt32 throw, and that surfaces as a
                    // RepositoryException.
                    return Convert.ToInt32(command.ExecuteScalar());
                }
                catch (System.Exception e)
                {
                    throw new RepositoryException(e.Message, e);
                }
            }
        }

        public double GetValueAsDouble(int environment, string baseKey, string section, string key, string userName)
        {
            var paramaters = new Dictionary<string, object>
            {
                {"@Environment", GetEffectiveEnvironment(environment)},
                {"@Basekey", baseKey},
                {"@Section", section},
                {"@Key", key},
                {"@Username", userName}
            };

            using (var connectionScope = m_ConnectionScopeProvider.CreateConnectionScope())
            using (var command = connectionScope.Connection.CreateCommand("SELECT dbo.BGERP_UD_SYS_GetRepositoryAsDouble(@Environment, @BaseKey, @Section, @Key, @Username)", paramaters))
            {
                try
                {
                    return Convert.ToDouble(command.ExecuteScalar());
                }
                catch (System.Exception e)
                {
                    throw new RepositoryException(e.Message, e);
                }
            }
        }

        /// <summary>
        /// A DBNull result throws in Convert.ToInt32 and surfaces as a RepositoryException, so a
        /// missing value does not read as false.
        /// </summary>
        public bool GetValueAsBool(int environment, string baseKey, string section, string key, string userName)
        {
            var paramaters = new Dictionary<string, object>
            {
                {"@Environment", GetEffectiveEnvironment(environment)},
                {"@Basekey", baseKey},
                {"@Section", section},
                {"@Key", key},
                {"@Username", userName}
            };

            using (var connectionScope = m_ConnectionScopeProvider.CreateConnectionScope())
            using (var command = connectionScope.Connection.CreateCommand("SELECT dbo.BGERP_UD_SYS_GetRepositoryAsBool(@Environment, @BaseKey, @Section, @Key, @Username)", paramaters))
            {
                try
                {
                    // Any non-zero integer counts as true.
                    return Convert.ToInt32(command.ExecuteScalar()) != 0;
                }
                catch (System.Exception e)
                {
                    throw new RepositoryException(e.Message, e);
                }
            }
        }

        public bool EntryIsActive(int environment, string baseKey, string section, string key, string userName, bool forceUserName)
        {
            // By default an entry written for '__ALL_USERS__' also counts for the given user;
            // forceUserName limits the check to that user alone.
            var usernameCheck = "(BENUTZERNAME = @Username OR BENUTZERNAME = '__ALL_USERS__')";

            if (forceUserName)
            {
                usernameCheck = "BENUTZERNAME = @Username";
            }

            // Unlike EntryExists, this also requires AKTIV = 1.
            var EntryIsActiveQuery = "" +
            "\r\n                            SELECT " + "\r\n                                IIF(COUNT(*) > 0, 1, 0) " + "\r\n                            FROM " + "\r\n                                SYS_REPOSITORY " + "\r\n                            WHERE " + "\r\n                                ENVIRONMENT = @Environment " + "\r\n                                AND BASEKEY = @Basekey " + "\r\n                                AND SECTION = @Section " + "\r\n                                AND SCHLUESSEL = @Key " + "\r\n                                AND " + usernameCheck + "\r\n                                AND AKTIV = 1\r\n                            ";


            // The environment is resolved through GetEffectiveEnvironment here, as in the reads,
            // so 0 checks the constructor's environment.
            var paramaters = new Dictionary<string, object>
            {
                {"@Environment", GetEffectiveEnvironment(environment)},
                {"@Basekey", baseKey},
                {"@Section", section},
                {"@Key", key},
                {"@Username", userName}
            };

            // Take forceUserName false and a user with no row of their own: an active
            // '__ALL_USERS__' row for the same keys still makes this return true.
            using (var connectionScope = m_ConnectionScopeProvider.CreateConnectionScope())
            using (var command = connectionScope.Connection.CreateCommand(EntryIsActiveQuery, paramaters))
            {
                try
                {
                    // COUNT wrapped in IIF always yields one row holding 0 or 1, so the scalar is
                    // never DBNull here and the result is exactly whether any row matched.
                    return Convert.ToInt32(command.ExecuteScalar()) != 0;
                }
                catch (System.Exception e)
                {
                    throw new RepositoryException(e.Message, e);
                }
            }
        }

        /// <summary>
        /// Several matching rows, such as one for the user and one for '__ALL_USERS__', still give
        /// true, because IIF reduces any count above 0 to 1.
        /// </summary>
        public bool EntryExists(int environment, string baseKey, string section, string key, string userName, bool forceUserName)
        {
            var usernameCheck = "(BENUTZERNAME = @Username OR BENUTZERNAME = '__ALL_USERS__')";

            if (forceUserName)
            {
                usernameCheck = "BENUTZERNAME = @Username ";
            }

            var entryExistsQuery = "" +
            "\r\n                            SELECT " + "\r\n                                IIF(COUNT(*) > 0, 1, 0) " + "\r\n                            FROM " + "\r\n                                SYS_REPOSITORY " + "\r\n                            WHERE " + "\r\n                                ENVIRONMENT = @Environment " + "\r\n                                AND BASEKEY = @Basekey " + "\r\n                                AND SECTION = @Section " + "\r\n                                AND SCHLUESSEL = @Key " + "\r\n                                AND " + usernameCheck + "\r\n                            ";


            var paramaters = new Dictionary<string, object>
            {
                {"@Environment", GetEffectiveEnvironment(environment)},
                {"@Basekey", baseKey},
                {"@Section", section},
                {"@Key", key},
                {"@Username", userName}
            };

            using (var connectionScope = m_ConnectionScopeProvider.CreateConnectionScope())
            using (var command = connectionScope.Connection.CreateCommand(entryExistsQuery, paramaters))
            {
                try
                {
                    return Convert.ToInt32(command.ExecuteScalar()) != 0;
                }
                catch (System.Exception e)
                {
                    throw new RepositoryException(e.Message, e);
                }
            }
        }

        public void SetValueFromString(int environment, string baseKey, string section, string key, string userName, string keyValue)
        {
            var query = "EXEC dbo.BGERP_SP_SYS_SetRepositoryFromString @Environment, @BaseKey, @Section, @Key, @Username, @KeyValue";

            // Unlike the reads, the environment is sent unchanged without GetEffectiveEnvironment,
            // so 0 reaches the procedure as 0 and not as the constructor's environment.
            var paramaters = new Dictionary<string, object>
            {
                {"@Environment", environment},
                {"@Basekey", baseKey},
                {"@Section", section},
                {"@Key", key},
                {"@Username", userName},
                {"@KeyValue", keyValue}
            };


            using (var connectionScope = m_ConnectionScopeProvider.CreateConnectionScope())
            using (var command = connectionScope.Connection.CreateCommand(query, paramaters))
            {
                try
                {
                    // The returned row count is ignored, so success only means that the procedure
                    // ran without raising an error.
                    command.ExecuteNonQuery();
                }
                catch (System.Exception e) // We dont care what exception Connection may throw. We just want to pass it.
                {
                    throw new RepositoryException(e.Message, e);
                }
            }
        }

        public void SetValueFromInt(int environment, string baseKey, string section, string key, string userName, int keyValue)
        {
            var query = "EXEC dbo.BGERP_SP_SYS_SetRepositoryFromLong @Environment, @BaseKey, @Section, @Key, @Username, @KeyValue";

            var paramaters = new Dictionary<string, object>
            {
                {"@Environment", environment},
                {"@Basekey", baseKey},
                {"@Section", section},
                {"@Key", key},
                {"@Username", userName},
                {"@KeyValue", keyValue}
            };


            using (var connectionScope = m_ConnectionScopeProvider.CreateConnectionScope())
            using (var command = connectionScope.Connection.CreateCommand(query, paramaters))
            {
                try
                {
                    command.ExecuteNonQuery();
                }
                catch (System.Exception e) // We dont care what exception Connection may throw. We just want to pass it.
                {
                    throw new RepositoryException(e.Message, e);
                }
            }
        }

        public void SetValueFromDouble(int environment, string baseKey, string section, string key, string userName, double keyValue)
        {
            var query = "EXEC dbo.BGERP_SP_SYS_SetRepositoryFromDouble @Environment, @BaseKey, @Section, @Key, @Username, @KeyValue";

            // The double is bound as a parameter rather than written into the SQL text, so no
            // culture-specific number formatting takes place here.
            var paramaters = new Dictionary<string, object>
            {
                {"@Environment", environment},
                {"@Basekey", baseKey},
                {"@Section", section},
                {"@Key", key},
                {"@Username", userName},
                {"@KeyValue", keyValue}
            };


            using (var connectionScope = m_ConnectionScopeProvider.CreateConnectionScope())
            using (var command = connectionScope.Connection.CreateCommand(query, paramaters))
            {
                try
                {
                    command.ExecuteNonQuery();
                }
                catch (System.Exception e) // We dont care what exception Connection may throw. We just want to pass it.
                {
                    throw new RepositoryException(e.Message, e);
                }
            }
        }

        public void SetValueFromBool(int environment, string baseKey, string section, string key, string userName, bool keyValue)
        {
            // The bool is placed into the SQL text as the literal '1' or '0' rather than sent as a
            // parameter.
            string query = $"EXEC dbo.BGERP_SP_SYS_SetRepositoryFromBool @Environment, @BaseKey, @Section, @Key, @Username, '{(keyValue ? 1 : 0)}'";

            // There is no @KeyValue entry, because the value is already part of the query text.
            var paramaters = new Dictionary<string, object>
            {
                {"@Environment", environment},
                {"@Basekey", baseKey},
                {"@Section", section},
                {"@Key", key},
                {"@Username", userName}
            };


            using (var connectionScope = m_ConnectionScopeProvider.CreateConnectionScope())
            using (var command = connectionScope.Connection.CreateCommand(query, paramaters))
            {
                try
                {
                    command.ExecuteNonQuery();
                }
                catch (System.Exception e) // We dont care what exception Connection may throw. We just want to pass it.
                {
                    throw new RepositoryException(e.Message, e);
                }
            }
        }

        public void DeleteEnvironment(int environment)
        {
            // Deletes every entry for every user in the environment.
            var query = "" +
            "\r\n                            DELETE FROM " + "\r\n                                SYS_REPOSITORY " + "\r\n                            WHERE " + "\r\n                                ENVIRONMENT = @Environment" + "\r\n                            ";


            // The environment is used as passed, so 0 deletes the rows of environment 0, not those
            // of the constructor's environment.
            var paramaters = new Dictionary<string, object>
            {
                {"@Environment", environment}
            };


            using (var connectionScope = m_ConnectionScopeProvider.CreateConnectionScope())
            using (var command = connectionScope.Connection.CreateCommand(query, paramaters))
            {
                try
                {
                    // Deleting where nothing matches is not an error, since the row count is
                    // ignored.
                    command.ExecuteNonQuery();
                }
                catch (System.Exception e) // We dont care what exception Connection may throw. We just want to pass it.
                {
                    throw new RepositoryException(e.Message, e);
                }
            }
        }

        /// <summary>
        /// Removes every section, key and user entry under the base key in one statement.
        /// </summary>
        public void DeleteBaseKey(int environment, string baseKey)
        {
            var query = "" +
            "\r\n                            DELETE FROM " + "\r\n                                SYS_REPOSITORY " + "\r\n                            WHERE " + "\r\n                                ENVIRONMENT = @Environment" + "\r\n                                AND BASEKEY = @Basekey" + "\r\n                            ";


            var paramaters = new Dictionary<string, object>
            {
                {"@Environment", environment},
                {"@Basekey", baseKey}
            };


            using (var connectionScope = m_ConnectionScopeProvider.CreateConnectionScope())
            using (var command = connectionScope.Connection.CreateCommand(query, paramaters))
            {
                try
                {
                    command.ExecuteNonQuery();
                }
                catch (System.Exception e) // We dont care what exception Connection may throw. We just want to pass it.
                {
                    throw new RepositoryException(e.Message, e);
                }
            }
        }

        /// <summary>
        /// Removes all keys in one section for every user name, '__ALL_USERS__' rows included.
        /// </summary>
        public void DeleteSection(int environment, string baseKey, string section)
        {
            var query = "" +
            "\r\n                            DELETE FROM " + "\r\n                                SYS_REPOSITORY " + "\r\n                            WHERE " + "\r\n                                ENVIRONMENT = @Environment" + "\r\n                                AND BASEKEY = @Basekey" + "\r\n                                AND SECTION = @Section" + "\r\n                            ";


            var paramaters = new Dictionary<string, object>
            {
                {"@Environment", environment},
                {"@Basekey", baseKey},
                {"@Section", section}
            };


            using (var connectionScope = m_ConnectionScopeProvider.CreateConnectionScope())
            using (var command = connectionScope.Connection.CreateCommand(query, paramaters))
            {
                try
                {
                    command.ExecuteNonQuery();
                }
                catch (System.Exception e) // We dont care what exception Connection may throw. We just want to pass it.
                {
                    throw new RepositoryException(e.Message, e);
                }
            }
        }

        /// <summary>
        /// Removes the key for every user name, both the per-user rows and the '__ALL_USERS__'
        /// rows.
        /// </summary>
        public void DeleteKey(int environment, string baseKey, string section, string key)
        {
            var query = "" +
            "\r\n                            DELETE FROM " + "\r\n                                SYS_REPOSITORY " + "\r\n                            WHERE " + "\r\n                                ENVIRONMENT = @Environment" + "\r\n                                AND BASEKEY = @Basekey" + "\r\n                                AND SECTION = @Section" + "\r\n                                AND SCHLUESSEL = @Key" + "\r\n                            ";


            var paramaters = new Dictionary<string, object>
            {
                {"@Environment", environment},
                {"@Basekey", baseKey},
                {"@Section", section},
                {"@Key", key}
            };


            using (var connectionScope = m_ConnectionScopeProvider.CreateConnectionScope())
            using (var command = connectionScope.Connection.CreateCommand(query, paramaters))
            {
                try
                {
                    command.ExecuteNonQuery();
                }
                catch (System.Exception e) // We dont care what exception Connection may throw. We just want to pass it.
                {
                    throw new RepositoryException(e.Message, e);
                }
            }
        }

        public void DeleteEntry(int environment, string baseKey, string section, string key, string userName)
        {
            // Only here does a delete narrow the match to a single user name.
            var query = "" +
            "\r\n                            DELETE FROM " + "\r\n                                SYS_REPOSITORY " + "\r\n                            WHERE " + "\r\n                                ENVIRONMENT = @Environment" + "\r\n                                AND BASEKEY = @Basekey" + "\r\n                                AND SECTION = @Section" + "\r\n                                AND SCHLUESSEL = @Key" + "\r\n                                AND BENUTZERNAME = @Username" + "\r\n                            ";


            // Passing '__ALL_USERS__' as the user name deletes only the shared row and leaves the
            // per-user rows for the same key in place.
            var paramaters = new Dictionary<string, object>
            {
                {"@Environment", environment},
                {"@Basekey", baseKey},
                {"@Section", section},
                {"@Key", key},
                {"@Username", userName}
            };


            using (var connectionScope = m_ConnectionScopeProvider.CreateConnectionScope())
            using (var command = connectionScope.Connection.CreateCommand(query, paramaters))
            {
                try
                {
                    command.ExecuteNonQuery();
                }
                catch (System.Exception e) // We dont care what exception Connection may throw. We just want to pass it.
                {
                    throw new RepositoryException(e.Message, e);
                }
            }
        }
    }
}
