/*
 * Builds the anonymous { type, message } object that actions return as JSON.
 */
namespace Common
{
    public static class JsonHandler
    {
        public static object CreateMessage(int type, string message)
        {
            return new { type, message };
        }
    }
}
