/*
 * Looks up one web setting value in META_WEB_SETTINGS by key, preferring a value stored for a
 * given live folder over the shared '__ALLUSERS__' value. Each call opens its own connection
 * scope, runs one scalar query and returns the value as text, or null when neither row exists.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;


namespace Ralvolio.Core.DataAccess
{
    public class WebSettings
    {
        private IConnectionScopeProvider m_ConnectionScopeProvider;

        /// <summary>
        /// The provider is not null-checked. A null provider fails on the first call inside its
        /// try, and so reaches the caller as a WebSettingsException.
        /// </summary>
        public WebSettings(IConnectionScopeProvider connectionScopeProvider)
        {
            m_ConnectionScopeProvider = connectionScopeProvider;
        }

        public string GetServerSetting(string key, string ralvolioLiveFolder)
        {
            // A setting for the given live folder wins; otherwise the '__ALLUSERS__' row is used.
            // With neither, the query returns NULL.
            var SettingsQuery = "" +
            "\r\n                            SELECT COALESCE" + "\r\n                                ((" + "\r\n                                    SELECT " + "\r\n                                        TOP 1 SETTING_VALUE " + "\r\n                                    FROM " + "\r\n                                        META_WEB_SETTINGS " + "\r\n                                    WHERE " + "\r\n                                        SETTING_KEY = @Key " + "\r\n                                        AND USER_FILTER = @UserFilter)," + "\r\n                                (" + "\r\n                                    SELECT " + "\r\n                                        TOP 1 SETTING_VALUE " + "\r\n                                    FROM " + "\r\n                                        META_WEB_SETTINGS " + "\r\n                                    WHERE " + "\r\n                                        SETTING_KEY = @Key " + "\r\n                                        AND USER_FILTER = '__ALLUSERS__'" + "\r\n                                )) as SETTING_VALUE" + "\r\n                            ";


            // The folder is folded into the filter value, so a folder of live1 matches rows whose
            // USER_FILTER is '__ALLUSERS__@live1'.
            var paramaters = new Dictionary<string, object>
            {
                {"@Key", key},
                {"@UserFilter", $"__ALLUSERS__@{ralvolioLiveFolder}"}
            };


            // This try also encloses creating the scope and the command, so connection failures
            // are wrapped as WebSettingsException too.
            try
            {
                using (var connectionScope = m_ConnectionScopeProvider.CreateConnectionScope())
                using (var command = connectionScope.Connection.CreateCommand(SettingsQuery, paramaters))
                {
                    var queryResult = command.ExecuteScalar();

                    if (queryResult == null || queryResult == DBNull.Value)
                    {
                        // A NULL column comes back as DBNull rather than null; either way a
                        // missing setting returns null.
                        return null;
                    }

                    return queryResult.ToString();
                }
            }
            catch (System.Exception e)
            {
                throw new WebSettingsException(e.Message, e);
            }
        }
    }
}
