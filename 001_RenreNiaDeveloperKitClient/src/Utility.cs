using System;
using System.Security.Cryptography;
using System.Text;

namespace RenreNia.DeveloperKitClient
{
    public class Utility
    {
        /// <summary>
        /// Gets an id of this machine and user that stays the same from one start to the next.
        /// </summary>
        public static string GetUniqueUserId()
        {
            string machineAndUser = Environment.MachineName + "\\" + Environment.UserName;

            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(machineAndUser));
                return new Guid(hash).ToString();
            }
        }
    }
}
