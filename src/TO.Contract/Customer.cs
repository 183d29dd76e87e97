/*
 * A CustomerProfile row keyed by a GUID; FilePath is the field that exports filter on.
 */
using System;

namespace TO.Contract.Customer
{
    public class CustomerProfileModel
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Phone { get; set; }
        public string FilePath { get; set; }
        public DateTime CreateTime { get; set; }
    }
}
