/*
 * A BankMessage row; Id is a 32-hex string and CreateTime is set at create.
 */
using System;

namespace TO.Contract.Bank
{
    public class BankMessageModel
    {
        public string Id { get; set; }
        public string BankName { get; set; }
        public string ProductName { get; set; }
        public string Content { get; set; }
        public DateTime CreateTime { get; set; }
    }
}
