/*
 * Create, read, update, delete and paged search over the BankMessage table, using the database
 * type chosen by the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using TO.Contract.Bank;
using TO.Contract.Common;

namespace TO.Business.BMBank
{
    public class BankInformationBLL : BaseBLL
    {
        public BankInformationBLL(bool isNew, DbContextType db) : base(isNew, db)
        {
        }

        public List<BankMessageModel> GetList(ref GridPager pager, string queryStr)
        {
            // Search text matches either the bank or the product name; both use the same @q
            // parameter.
            return GetPage<BankMessageModel>(ref pager, "BankMessage", "BankName LIKE @q OR ProductName LIKE @q", queryStr);
        }

        public int CreateBankProductInformation(BankMessageModel model)
        {
            // Id and CreateTime are assigned here, overwriting whatever the caller set; the model
            // keeps them after the call.
            model.Id = ResultHelper.NewId;
            model.CreateTime = DateTime.Now;
            return Execute("INSERT INTO BankMessage (Id, BankName, ProductName, Content, CreateTime) VALUES (@Id, @BankName, @ProductName, @Content, @CreateTime)", model);
        }

        public BankMessageModel GetBankInformationByID(string id)
        {
            return Query<BankMessageModel>("SELECT * FROM BankMessage WHERE Id = @id", new { id }).FirstOrDefault();
        }

        public int UpdateBankProductInformation(BankMessageModel model)
        {
            // CreateTime is left as stored; an unknown Id updates nothing and returns 0.
            return Execute("UPDATE BankMessage SET BankName = @BankName, ProductName = @ProductName, Content = @Content WHERE Id = @Id", model);
        }

        public int DeleteBankProductInformation(string id)
        {
            return Execute("DELETE FROM BankMessage WHERE Id = @id", new { id });
        }
    }
}
