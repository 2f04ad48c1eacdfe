/*
 * Checks the user and role services directly. NewUser adds an active non-admin user with a chosen
 * role and hash, and asserts the add wrote one row. The tests cover existence checks, hash-based
 * login, password change, search filters and the rule that a role cannot be deleted while a user
 * holds it. A role made in a test is used by just that test's user, so filtering by it gives an
 * exact result.
 */
using System;
using System.Linq;
using CRM.Business.Services;
using CRM.DataAccess.Entities;
using Web.Tests.Http;
using Xunit;

namespace Web.Tests.Services
{
    public class UserRoleServiceTests
    {
        internal static USER NewUser(long? roleID = 1, string hash = "hash")
        {
            // The phone number ends in "0101" so the search test can filter on it; the role
            // defaults to 1 and the hash to "hash".
            USER u = new USER { USER_NAME = Db.Unique("u"), USER_HASH = hash, NAME = "Name", SUR_NAME = "Sur", ROLE_ID = roleID, ACTIVE = true, IS_ADMIN = false, PHONE_OFFICE = "555-0101", DATE_ENTERED = DateTime.Now };
            Assert.Equal(1, UserService.AddNewUser(u));
            return u;
        }

        [Fact]
        public void AddSetsIdAndLoginNeedsTheRightHash()
        {
            Assert.Equal(0, UserService.CheckExist("nobody-" + Guid.NewGuid()));
            USER u = NewUser(hash: "right");
            Assert.True(u.ID > 0);
            Assert.Equal(1, UserService.CheckExist(u.USER_NAME));
            // Login matches the stored hash value as given: the stored value signs in, and any
            // other string gives null.
            Assert.Equal(u.ID, UserService.UserLogin(u.USER_NAME, "right").ID);
            Assert.Null(UserService.UserLogin(u.USER_NAME, "wrong"));
        }

        [Fact]
        public void ChangePasswordSetsOnlyHashAndDate()
        {
            USER u = NewUser(hash: "old");
            // Only the ID and the new hash are passed; reading the user back shows that the name
            // and role are unchanged and the change date is set.
            Assert.Equal(1, UserService.ChangePassword(new USER { ID = u.ID, USER_HASH = "new" }));
            USER read = UserService.GetUserByID(u.ID);
            Assert.Equal("new", read.USER_HASH);
            Assert.Equal(u.USER_NAME, read.USER_NAME);
            Assert.Equal(u.ROLE_ID, read.ROLE_ID);
            Assert.NotNull(read.PWD_LAST_CHANGED);
        }

        [Fact]
        public void UserSearchFilters()
        {
            ROLE role = new ROLE { ROLE_NAME = Db.Unique("r"), ACTIVE = true };
            Assert.Equal(1, RoleService.AddNewRole(role));
            USER u = NewUser(role.ID);
            // Six characters from inside the unique name, upper-cased, to test a case-insensitive
            // "contains".
            string middle = u.USER_NAME.Substring(3, 6).ToUpper();
            Assert.Contains(UserService.GetUserByCondition(middle, false, "", "0101", null), x => x.UserID == u.ID && x.ROLE_NAME == role.ROLE_NAME);
            // The same name filter with the boolean set to true gives nothing, while false matched
            // this user.
            Assert.Empty(UserService.GetUserByCondition(middle, true, null, null, null));
            // The role is new and held only by this user, so the role filter returns exactly this
            // one ID.
            Assert.Equal(new[] { u.ID }, UserService.GetUserByCondition(null, null, null, null, role.ID).Select(x => x.UserID));
            Assert.Contains(UserService.GetUserByCondition(null, null, null, null, null), x => x.UserID == u.ID);
        }

        [Fact]
        public void RoleSearchCheckExistAndDeleteBlockedWhileHeld()
        {
            ROLE role = new ROLE { ROLE_NAME = Db.Unique("Role"), ACTIVE = true, IS_MANAGER = true };
            Assert.Equal(0, RoleService.CheckExist(role.ROLE_NAME));
            Assert.Equal(1, RoleService.AddNewRole(role));
            Assert.Equal(1, RoleService.CheckExist(role.ROLE_NAME));
            // A lower-cased name with both flags true still finds this active manager role; with
            // the last flag false it is left out.
            Assert.Contains(RoleService.GetRoleByCondition(role.ROLE_NAME.ToLower(), true, true), x => x.ID == role.ID);
            Assert.DoesNotContain(RoleService.GetRoleByCondition(role.ROLE_NAME, null, false), x => x.ID == role.ID);
            Assert.Contains(RoleService.GetRoleByCondition("", null, null), x => x.ID == role.ID);

            USER u = NewUser(role.ID);
            // A result of 0 means the delete was refused while a user holds the role; after that
            // user is deleted it returns 1 and the role is gone.
            Assert.Equal(0, RoleService.DeleteRole(role.ID));
            Assert.Equal(1, UserService.DeleteUser(u.ID));
            Assert.Equal(1, RoleService.DeleteRole(role.ID));
            Assert.Null(RoleService.GetRoleByID(role.ID));
        }
    }
}
