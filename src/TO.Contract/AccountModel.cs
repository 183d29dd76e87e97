namespace TO.Contract
{
    // The signed-in account, kept in Session["Account"].
    public class AccountModel
    {
        public string Id { get; set; }
        public string TrueName { get; set; }
        public string Token { get; set; }
    }
}
