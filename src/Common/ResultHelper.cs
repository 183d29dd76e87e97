/*
 * NewId yields a new GUID as 32 lowercase hex digits on every read; GetWebApi returns the
 * appSettings value for a key, or null if absent.
 */
using System;
using System.Configuration;

namespace Common
{
    public static class ResultHelper
    {
        public static string NewId
        {
            get { return Guid.NewGuid().ToString("N"); }
        }
    }

    public static class ConfigHelper
    {
        public static string GetWebApi(string name)
        {
            return ConfigurationManager.AppSettings[name];
        }
    }
}
