// Random strings, such as the one-time keys of an identification.
using System.Security.Cryptography;
using System.Text;

namespace TrueSuite.TBAUtilities
{
    /// <summary>
    /// Makes random strings from a cryptographic random source.
    /// </summary>
    public class RandomStr
    {
        private const string m_strLetters = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz";
        private const string m_strDigits = "0123456789";

        /// <summary>
        /// Gets a random string of the given length made only of letters and/or digits.
        /// </summary>
        public string GetRndStrOnlyFor(int nLength, bool bLetters, bool bDigits)
        {
            string strChars = (bLetters ? m_strLetters : "") + (bDigits ? m_strDigits : "");
            StringBuilder objResult = new StringBuilder(nLength);
            byte[] byRandom = new byte[nLength];
            using (RandomNumberGenerator objRandom = RandomNumberGenerator.Create())
            {
                objRandom.GetBytes(byRandom);
            }
            foreach (byte byValue in byRandom)
            {
                objResult.Append(strChars[byValue % strChars.Length]);
            }
            return objResult.ToString();
        }
    }
}
