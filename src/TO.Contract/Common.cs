namespace TO.Contract.Common
{
    // Names the connection string a BLL uses.
    public enum DbContextType
    {
        MSSQL
    }
}
