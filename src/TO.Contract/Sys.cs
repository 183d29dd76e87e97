/*
 * SysModuleModel mirrors a SysModule row; SysModuleNavModel keeps lowercase names to match the id,
 * text, attributes, iconCls and state keys in the menu JSON.
 */
namespace TO.Contract.Sys
{
    public class SysModuleModel
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string EnglishName { get; set; }
        public string Url { get; set; }
        public string Iconic { get; set; }
    }

    public class SysModuleNavModel
    {
        public string id { get; set; }
        public string text { get; set; }
        public string attributes { get; set; }
        public string iconCls { get; set; }
        public string state { get; set; }
    }
}
