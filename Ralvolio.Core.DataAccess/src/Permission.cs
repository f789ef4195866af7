/*
 * Answers permission questions against the SYS_* tables: whether checking is switched on, a user's
 * id by name, and whether that user holds a numbered permission on a program ('P') or a table
 * ('D'). A permission counts whether it is granted to the user directly or through one of the
 * user's groups. Each query opens its own connection scope from the injected provider and disposes
 * it afterwards, so a single HasProgramPermission call can use up to three scopes. Query errors
 * are rethrown as PermissionException carrying the original message and the original exception.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Text;

namespace Ralvolio.Core.DataAccess
{
    public class Permission
    {
        /// <summary>
        /// Supplies a fresh scope for each query. With an owning provider each scope creates and
        /// closes its own connection; with a non-owning one every query shares the given
        /// connection.
        /// </summary>
        IConnectionScopeProvider m_ConnectionScopeProvider;

        /// <summary>
        /// A null provider is rejected here rather than at the first query.
        /// </summary>
        public Permission(IConnectionScopeProvider sqlConnectionScopeProvider)
        {
            if(sqlConnectionScopeProvider == null)
            {
                throw new ArgumentNullException("sqlConnectionScopeProvider");
            }
            this.m_ConnectionScopeProvider = sqlConnectionScopeProvider;
        }

        public bool IsPermissionCheckActive()
        {
            String query = @"
                            SELECT 
                                REG_VALUE 
                            FROM 
                                SYS_REGISTRY 
                            WHERE 
                                REG_CHAPTER='SYS_PERMS' 
                                AND REG_KEY='CHECK'
                            ";

            using (IConnectionScope connectionScope = m_ConnectionScopeProvider.CreateConnectionScope(false))
            {
                using (var sqlCommand = connectionScope.Connection.CreateCommand(query))
                {
                    try
                    {
                        // ExecuteScalar gives null when the registry row is missing, and
                        // Convert.ToInt32(null) is 0, so a missing setting means checking is
                        // inactive. Any nonzero value turns checking on, and a non-numeric value
                        // fails conversion and surfaces as PermissionException.
                        return Convert.ToInt32(sqlCommand.ExecuteScalar()) != 0;
                    }
                    catch (System.Exception e)
                    {
                        throw new PermissionException(e.Message, e);
                    }
                }
            }
        }

        public bool HasProgramPermission(String programName, Int32 permissionNumber, String userName)
        {
            // With checking inactive every request is granted, before the user is even looked up.
            if (!IsPermissionCheckActive())
            {
                return true;
            }

            // The user id is fetched before the name check, so an empty program name still costs
            // one lookup. An unknown user name yields 0 and is denied.
            Int32 userId = this.GetUserId(userName);

            if (String.IsNullOrEmpty(programName) || userId == 0)
            {
                return false;
            }

            // 'P' selects program entries in SYS_PROG. HasTablePermission follows the same flow
            // with 'D'.
            return this.HasPermission(programName, 'P', permissionNumber, userId);
        }

        public bool HasTablePermission(String tableName, Int32 permissionNumber, String userName)
        {
            if(!IsPermissionCheckActive())
            {
                return true;
            }

            Int32 userId = this.GetUserId(userName);

            if (String.IsNullOrEmpty(tableName) || userId == 0)
            {
                return false;
            }

            return this.HasPermission(tableName, 'D', permissionNumber, userId);
        }

        private Int32 GetUserId(String userName)
        {
            String query = @"
                            SELECT 
                                USR_ID 
                            FROM 
                                SYS_USER 
                            WHERE 
                                USR_NAME = @UserName
                            ";

            Dictionary<string, object> parameters = new Dictionary<string, object>()
            {
                { "UserName", userName }
            };

            using (IConnectionScope connectionScope = m_ConnectionScopeProvider.CreateConnectionScope(false))
            {
                using (var sqlCommand = connectionScope.Connection.CreateCommand(query, parameters))
                {
                    try
                    {
                        // When no user matches, the scalar is null and converts to 0, which every
                        // caller treats as an unknown user.
                        return Convert.ToInt32(sqlCommand.ExecuteScalar());
                    }
                    catch (System.Exception e)
                    {
                        throw new PermissionException(e.Message, e);
                    }
                }
            }
        }

        private Boolean HasPermission(String programName, Char type, Int32 permissionNumber, Int32 userId)
        {
            // Counts matching grants from the user's own permissions and from every group the user
            // belongs to. UNION ALL keeps duplicates, which only raises the count: one direct
            // grant plus one group grant gives 2, and any nonzero count means granted.
            String query = @"
                            SELECT 
                                COUNT(*) 
                            FROM 
                                (
                                    SELECT 
                                        1 AS USER_PERM 
                                    FROM 
                                        SYS_USER_PERMS 
                                        INNER JOIN SYS_PROG ON SYS_USER_PERMS.PRG_ID = SYS_PROG.PRG_ID 
                                    WHERE 
                                        PRG_TYPE = @Type 
                                        AND PRG_NAME = @ProgramName 
                                        AND PRG_PERM_ID = @PermissionNumber 
                                        AND USR_ID = @UserId 
                                    UNION ALL 
                                    SELECT 
                                        1 AS GROUP_PERM 
                                    FROM 
                                        SYS_USER_GROUP 
                                        INNER JOIN SYS_GROUP_PERMS ON SYS_USER_GROUP.GRP_ID = SYS_GROUP_PERMS.GRP_ID 
                                        INNER JOIN SYS_PROG ON SYS_GROUP_PERMS.PRG_ID = SYS_PROG.PRG_ID 
                                    WHERE 
                                        PRG_TYPE = @Type 
                                        AND PRG_NAME = @ProgramName 
                                        AND PRG_PERM_ID = @PermissionNumber 
                                        AND USR_ID = @UserId
                                ) AS PERMS
                            ";

            Dictionary<string, object> parameters = new Dictionary<string, object>()
            {
                { "@Type", type },
                { "@ProgramName", programName },
                { "@PermissionNumber", permissionNumber },
                { "@UserId", userId }
            };
            using (IConnectionScope connectionScope = m_ConnectionScopeProvider.CreateConnectionScope(false))
            {
                using (var sqlCommand = connectionScope.Connection.CreateCommand(query, parameters))
                {
                    try
                    {
                        return Convert.ToInt32(sqlCommand.ExecuteScalar()) != 0;
                    }
                    catch (System.Exception e)
                    {
                        throw new PermissionException(e.Message, e);
                    }
                }
            }
        }

        public IEnumerable<string> GetPermissions(string userName)
        {
            // The HashSet drops a permission granted both directly and through a group, so each
            // string appears once.
            HashSet<string> permissions = new HashSet<string>();
            Int32 id = GetUserId(userName);

            // An unknown user gets an empty set. Unlike the Has methods, this method does not
            // consult IsPermissionCheckActive.
            if (id == 0)
            {
                return permissions;
            }

            // Each row is built as TYPE_NAME_NUMBER; for example, program X with permission 3
            // gives "P_X_3".
            String command = @"
                            SELECT 
                                SYS_PROG.PRG_TYPE + '_' + 
                                SYS_PROG.PRG_NAME + '_' + 
                                CAST(SYS_USER_PERMS.PRG_PERM_ID AS VARCHAR(10)) 
                            FROM 
                                SYS_USER_PERMS 
                                INNER JOIN SYS_PROG ON SYS_USER_PERMS.PRG_ID = SYS_PROG.PRG_ID 
                            WHERE 
                                USR_ID = @UserId 
                            UNION ALL 
                            SELECT 
                                SYS_PROG.PRG_TYPE + '_' + 
                                SYS_PROG.PRG_NAME + '_' + 
                                CAST(SYS_GROUP_PERMS.PRG_PERM_ID AS VARCHAR(10)) 
                            FROM 
                                SYS_USER_GROUP 
                                INNER JOIN SYS_GROUP_PERMS ON SYS_USER_GROUP.GRP_ID = SYS_GROUP_PERMS.GRP_ID 
                                INNER JOIN SYS_PROG ON SYS_GROUP_PERMS.PRG_ID = SYS_PROG.PRG_ID 
                            WHERE 
                                SYS_USER_GROUP.USR_ID = @UserId 
                            GROUP BY 
                                SYS_PROG.PRG_TYPE, 
                                SYS_PROG.PRG_NAME, 
                                SYS_GROUP_PERMS.PRG_PERM_ID
                            ";

            Dictionary<String, Object> parameters = new Dictionary<String, Object>()
            {
                { "@UserId", id }
            };

            using (IConnectionScope connectionScope = m_ConnectionScopeProvider.CreateConnectionScope(false))
            {
                using (var sqlCommand = connectionScope.Connection.CreateCommand(command, parameters))
                {
                    try
                    {
                        // The set is filled completely and the reader is closed before the method
                        // returns, so no reader stays open for the caller.
                        using (var reader = sqlCommand.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                permissions.Add(reader.GetString(0));
                            }
                        }

                        return permissions;
                    }
                    catch (System.Exception e)
                    {
                        throw new PermissionException(e.Message, e);
                    }
                }
            }
        }
    }
}
