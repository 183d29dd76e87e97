/*
 * Business classes over the MSSQL database: a sign-in lookup, plus listing, paging, export and
 * deletion of customer profiles, each method running a single query through BaseBLL.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using Newtonsoft.Json.Linq;
using TO.Contract;
using TO.Contract.Customer;

namespace TO.Business.BMAdmin
{
    public class AgentLoginBLL : BaseBLL
    {
        public AgentLoginBLL(bool isNew) : base(isNew)
        {
        }

        public AccountModel Login(string userName, string password)
        {
            // Plain equality on both columns; with no match the result is null, which
            // AccountController turns into a failure reply.
            return Query<AccountModel>("SELECT Id, TrueName FROM SysUser WHERE UserName = @userName AND Password = @password",
                new { userName, password }).FirstOrDefault();
        }
    }

    public class SysUserConfigBLL : BaseBLL
    {
        public SysUserConfigBLL(bool isNew) : base(isNew)
        {
        }
    }

    public class CustomerProfileBLL : BaseBLL
    {
        public CustomerProfileBLL(bool isNew) : base(isNew)
        {
        }

        public List<CustomerProfileModel> GetAllCustomerProfileList(ref GridPager pager, string queryStr)
        {
            // Search text matches Name only; empty text lists all profiles, and GetPage sets
            // pager.totalRows.
            return GetPage<CustomerProfileModel>(ref pager, "CustomerProfile", "Name LIKE @q", queryStr);
        }

        public CustomerProfileModel GetCustomerProfileById(Guid id)
        {
            return Query<CustomerProfileModel>("SELECT * FROM CustomerProfile WHERE Id = @id", new { id }).FirstOrDefault();
        }

        // The profiles from filePath; all when it is empty.
        public List<CustomerProfileModel> GetAllCustomer(string filePath)
        {
            // An empty or null filePath drops the WHERE clause, so the same parameter object works
            // either way; newest rows come first.
            return Query<CustomerProfileModel>("SELECT * FROM CustomerProfile" +
                (string.IsNullOrEmpty(filePath) ? "" : " WHERE FilePath = @filePath") + " ORDER BY CreateTime DESC", new { filePath });
        }

        public List<CustomerProfileModel> GetCustomerProfileForExcel(string filePath)
        {
            return GetAllCustomer(filePath);
        }

        public JArray GetExportData(List<CustomerProfileModel> list)
        {
            return JArray.FromObject(list);
        }

        public int DeleteCustomerProfile(string id)
        {
            Guid guid;
            // An id that isn't a GUID returns 0 with no query; otherwise it returns the count of
            // deleted rows, so deleting the same id twice gives 1 then 0.
            return Guid.TryParse(id, out guid) ? Execute("DELETE FROM CustomerProfile WHERE Id = @guid", new { guid }) : 0;
        }
    }
}
