/*
 * Reads SysModule rows for menus, either only the modules a user holds a SysRight for or all
 * children of a parent, each ordered by Sort.
 */
using System.Collections.Generic;
using TO.Contract.Sys;

namespace TO.Business.BMSys
{
    public class HomeBLL : BaseBLL
    {
        public HomeBLL(bool isNew) : base(isNew)
        {
        }

        // The modules under parentId that the person has a right to.
        public List<SysModuleModel> GetMenuByPersonId(string personId, string parentId)
        {
            // The join returns one row per matching right, so a module granted twice to one user
            // appears twice.
            return Query<SysModuleModel>("SELECT m.* FROM SysModule m JOIN SysRight r ON r.ModuleId = m.Id WHERE r.UserId = @personId AND m.ParentId = @parentId ORDER BY m.Sort",
                new { personId, parentId });
        }

        public List<SysModuleModel> GetList(string parentId)
        {
            return Query<SysModuleModel>("SELECT * FROM SysModule WHERE ParentId = @parentId ORDER BY Sort", new { parentId });
        }
    }
}
