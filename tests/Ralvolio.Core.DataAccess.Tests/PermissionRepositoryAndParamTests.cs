/*
 * Checks permission lookups, the per-user repository store and system parameter reading against
 * tables the constructor reseeds. Because xUnit builds a new instance for each test, every test
 * starts from the same rows. Users 1 and 2 both belong to group 100. User 1 has a direct grant of
 * level 3 on program 10. The group holds level 2 on program 11 and level 3 on program 10.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Ralvolio.Core.DataAccess.Tests
{
    [Collection("database")]
    public class PermissionRepositoryAndParamTests
    {
        private readonly Database m_Db;

        public PermissionRepositoryAndParamTests(Database db)
        {
            m_Db = db;
            // Clearing SYS_REGISTRY leaves no check flag, so permission checks start switched off.
            m_Db.Run(@"DELETE FROM SYS_REGISTRY; DELETE FROM SYS_USER; DELETE FROM SYS_PROG; DELETE FROM SYS_USER_PERMS;
                       DELETE FROM SYS_USER_GROUP; DELETE FROM SYS_GROUP_PERMS; DELETE FROM SYS_REPOSITORY; DELETE FROM SYS_PARAM;
                       INSERT INTO SYS_USER VALUES (1, 'anna'), (2, 'ben');
                       INSERT INTO SYS_PROG VALUES (10, 'P', 'ORDERS'), (11, 'D', 'CUSTOMERS');
                       INSERT INTO SYS_USER_PERMS VALUES (1, 10, 3);
                       INSERT INTO SYS_USER_GROUP VALUES (1, 100), (2, 100);
                       INSERT INTO SYS_GROUP_PERMS VALUES (100, 11, 2), (100, 10, 3)");
        }

        [Fact]
        public void PermissionsAreCheckedOnlyWhenTheCheckIsOn()
        {
            var permission = new Permission(m_Db.Provider);

            // While the flag is absent every request passes, even for an unknown user or an empty
            // table name.
            Assert.False(permission.IsPermissionCheckActive());
            Assert.True(permission.HasProgramPermission("ORDERS", 9, "nobody"));
            Assert.True(permission.HasTablePermission("", 9, "nobody"));

            m_Db.Run("INSERT INTO SYS_REGISTRY VALUES ('SYS_PERMS', 'CHECK', '1')");
            Assert.True(permission.IsPermissionCheckActive());
            // With the check on, ben gets ORDERS at level 3 only through group 100. A request for
            // level 4 fails because no grant exceeds 3.
            Assert.True(permission.HasProgramPermission("ORDERS", 3, "anna"));
            Assert.True(permission.HasProgramPermission("ORDERS", 3, "ben"));
            Assert.False(permission.HasProgramPermission("ORDERS", 4, "anna"));
            // CUSTOMERS is seeded with type 'D', so a program check for it fails while a table
            // check passes.
            Assert.False(permission.HasProgramPermission("CUSTOMERS", 2, "anna"));
            Assert.True(permission.HasTablePermission("CUSTOMERS", 2, "ben"));
            Assert.False(permission.HasProgramPermission("ORDERS", 3, "nobody"));
            Assert.False(permission.HasTablePermission("", 2, "ben"));

            // Results take the form type_name_level. ORDERS is granted both directly and through
            // the group but appears once, and sorting makes the comparison independent of order.
            Assert.Equal(new[] { "D_CUSTOMERS_2", "P_ORDERS_3" }, permission.GetPermissions("anna").OrderBy(p => p));
            Assert.Empty(permission.GetPermissions("nobody"));
        }

        [Fact]
        public void AnUnreadableCheckValueIsAPermissionError()
        {
            // Only '1' is shown to switch checking on; a value the code cannot read, such as
            // 'yes', raises PermissionException.
            m_Db.Run("INSERT INTO SYS_REGISTRY VALUES ('SYS_PERMS', 'CHECK', 'yes')");
            Assert.Throws<PermissionException>(() => new Permission(m_Db.Provider).IsPermissionCheckActive());
        }

        [Fact]
        public void RepositoryReadsTheUsersValueOverTheOneForAllUsers()
        {
            // Row columns are environment, base key, section, key, user, value and active flag.
            // The '__ALL_USERS__' rows serve as fallbacks for users without their own row.
            m_Db.Run(@"INSERT INTO SYS_REPOSITORY VALUES
                       (5, 'APP', 'UI', 'COLOR', '__ALL_USERS__', 'blue', 1), (5, 'APP', 'UI', 'COLOR', 'anna', 'red', 1),
                       (5, 'APP', 'UI', 'SIZE', '__ALL_USERS__', '12', 1), (5, 'APP', 'UI', 'ZOOM', 'anna', '1.25', 1),
                       (5, 'APP', 'UI', 'DARK', 'anna', '1', 0), (6, 'APP', 'UI', 'COLOR', 'anna', 'green', 1),
                       (5, 'APP', 'DB', 'NAME', 'anna', 'x', 1), (5, 'LOG', 'DB', 'NAME', 'anna', 'x', 1)");
            var repository = new Repository(m_Db.Provider, 5);

            // Environment 0 resolves to the environment 5 given to the constructor, whereas 6
            // reads environment 6. A missing key gives "", and "12" reads as true.
            Assert.Equal("red", repository.GetValueAsString(0, "APP", "UI", "COLOR", "anna"));
            Assert.Equal("blue", repository.GetValueAsString(0, "APP", "UI", "COLOR", "ben"));
            Assert.Equal("green", repository.GetValueAsString(6, "APP", "UI", "COLOR", "anna"));
            Assert.Equal("", repository.GetValueAsString(0, "APP", "UI", "MISSING", "anna"));
            Assert.Equal(12, repository.GetValueAsInt(0, "APP", "UI", "SIZE", "anna"));
            Assert.Equal(1.25, repository.GetValueAsDouble(0, "APP", "UI", "ZOOM", "anna"));
            Assert.True(repository.GetValueAsBool(0, "APP", "UI", "SIZE", "anna"));
            Assert.Throws<RepositoryException>(() => repository.GetValueAsInt(0, "APP", "UI", "COLOR", "anna"));

            // With the last argument true, only the user's own row counts. Anna's inactive DARK
            // row therefore exists but is not active, and SIZE, which has only an all-users row,
            // counts only when that argument is false.
            Assert.True(repository.EntryExists(0, "APP", "UI", "DARK", "anna", true));
            Assert.False(repository.EntryIsActive(0, "APP", "UI", "DARK", "anna", true));
            Assert.True(repository.EntryIsActive(0, "APP", "UI", "SIZE", "anna", false));
            Assert.False(repository.EntryIsActive(0, "APP", "UI", "SIZE", "anna", true));
            Assert.False(repository.EntryExists(0, "APP", "UI", "SIZE", "anna", true));

            // Each delete widens the scope: one user's entry, then a key for all users, then a
            // section, then a base key, then the whole environment. Environment 6 survives
            // throughout.
            repository.DeleteEntry(5, "APP", "UI", "COLOR", "anna");
            Assert.Equal("blue", repository.GetValueAsString(0, "APP", "UI", "COLOR", "anna"));
            repository.DeleteKey(5, "APP", "UI", "COLOR");
            Assert.False(repository.EntryExists(5, "APP", "UI", "COLOR", "ben", false));
            repository.DeleteSection(5, "APP", "UI");
            Assert.False(repository.EntryExists(5, "APP", "UI", "SIZE", "anna", false));
            Assert.True(repository.EntryExists(5, "APP", "DB", "NAME", "anna", false));
            repository.DeleteBaseKey(5, "APP");
            Assert.False(repository.EntryExists(5, "APP", "DB", "NAME", "anna", false));
            Assert.True(repository.EntryExists(5, "LOG", "DB", "NAME", "anna", false));
            repository.DeleteEnvironment(5);
            Assert.False(repository.EntryExists(5, "LOG", "DB", "NAME", "anna", false));
            Assert.True(repository.EntryExists(6, "APP", "UI", "COLOR", "anna", false));
        }

        [Fact]
        public void SystemParametersAreReadAllByPartAndOneByOne()
        {
            // A NULL part is keyed as "", and a NULL description or override value reads back as
            // "".
            m_Db.Run(@"INSERT INTO SYS_PARAM VALUES ('MAIL', 'HOST', 'Mail server', 'localhost', 'mail.local'),
                       ('MAIL', 'PORT', NULL, '25', NULL), (NULL, 'ROOT', 'd', 'v', 'o')");
            var serializer = new SysParamSerializer(m_Db.Provider);

            var all = serializer.GetAllSysParams();
            Assert.Equal(new[] { "", "MAIL" }, all.Keys.OrderBy(k => k));
            Assert.Equal("mail.local", all["MAIL"]["HOST"].ParamOverrideValue);
            Assert.Equal("", all["MAIL"]["PORT"].ParamDescription);

            var port = serializer.GetSysParam("MAIL", "PORT").Value;
            Assert.Equal("25", port.ParamDefaultValue);
            Assert.Equal("", port.ParamOverrideValue);
            // A missing parameter comes back as null, so callers must check before using .Value.
            Assert.Null(serializer.GetSysParam("MAIL", "USER"));

            // The duplicate part and name pair is added after the serializer was built, so
            // parameters are read at call time, and duplicates raise SysParamSerializerException.
            m_Db.Run("INSERT INTO SYS_PARAM VALUES ('MAIL', 'HOST', 'again', '', '')");
            Assert.Throws<SysParamSerializerException>(() => serializer.GetAllSysParams());
        }
    }
}
