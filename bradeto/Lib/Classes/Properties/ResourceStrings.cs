/*
 * Looks up a string by ID in the resources tied to ResourceStrings.
 */
using System;

namespace bradeto.Lib.Classes.Properties
{
    public class ResourceStrings
    {
        public static string Get(string ID)
        {
            string result = null;

            try
            {
                System.Resources.ResourceManager resourceManager = new System.Resources.ResourceManager(typeof(ResourceStrings));
                result = resourceManager.GetString(ID);
                // A missing or empty entry returns the ID itself; if the lookup throws, null is
                // returned instead.
                if (String.IsNullOrEmpty(result))
                {
                    result = ID; // if the string id is not found assume its a string
                }
            }
            catch
            {
            }

            return result;
        }
    }
}
