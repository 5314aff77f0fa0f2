// A website (its URL without the scheme) with the log-ins saved for it.
using System.Collections;

namespace TrueSuite.WDS
{
    /// <summary>
    /// A website and its profiles.
    /// </summary>
    public class WDSWebsite
    {
        private ArrayList m_arlProfiles = new ArrayList();

        public string Name { get; set; }

        /// <summary>
        /// Gives the profiles (the stored objects, in a new list) and returns their count.
        /// </summary>
        public int GetProfiles(out ArrayList arlProfiles)
        {
            arlProfiles = new ArrayList(m_arlProfiles);
            return arlProfiles.Count;
        }

        /// <summary>
        /// Adds a profile; one of the same name (any case) is replaced.
        /// </summary>
        public void AddProfile(WDSProfile objProfile)
        {
            RemoveProfile(objProfile.Name);
            m_arlProfiles.Add(objProfile);
        }

        internal bool RemoveProfile(string strProfileName)
        {
            foreach (WDSProfile objProfile in m_arlProfiles)
            {
                if (string.Equals(objProfile.Name, strProfileName, System.StringComparison.OrdinalIgnoreCase))
                {
                    m_arlProfiles.Remove(objProfile);
                    return true;
                }
            }
            return false;
        }

        internal void SetProfiles(ArrayList arlProfiles)
        {
            m_arlProfiles = new ArrayList(arlProfiles);
        }
    }
}
