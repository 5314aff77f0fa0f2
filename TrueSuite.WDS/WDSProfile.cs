// One saved log-in of a website: a friendly name, the user id, the password and the form it fills.
using System;

namespace TrueSuite.WDS
{
    /// <summary>
    /// A saved log-in. Properties, since the update dialog's grid binds them.
    /// </summary>
    public class WDSProfile : ICloneable
    {
        public string Name { get; set; }
        public string UserID { get; set; }
        public string Password { get; set; }
        public string FormId { get; set; }

        /// <summary>
        /// 1: log on without asking for a finger; 0: ask for a finger first.
        /// </summary>
        public int IsLogInWithFP { get; set; }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
