/*
 * Looks up named strings in the assembly's embedded Telbeno.Zalsatia.Common.Resources table, using
 * one ResourceManager that every call shares.
 */
using System.Resources;

namespace Telbeno.Zalsatia.Common
{
    public static class CommonFunctions
    {
        private static readonly ResourceManager _resources = new ResourceManager("Telbeno.Zalsatia.Common.Resources", typeof(CommonFunctions).Assembly);

        /// <summary>
        /// a string from the library's resources (Common/Resources.restext)
        /// </summary>
        public static string GetFromResource(string name)
        {
            return _resources.GetString(name);
        }
    }
}
