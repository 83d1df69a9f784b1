// Stand-in for Windows logon as another user, which can't be had here:
// the action runs as the current user.
using System;

namespace Impersonalization
{
    public class Impersonate
    {
        /// <summary>The action's result, or the exception's message.</summary>
        public static string ImpersonateAction(string user, string password, Func<string> action)
        {
            try
            {
                return action();
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }
    }
}
