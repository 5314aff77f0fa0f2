/*
 * Carries an icon image, a file name and a file path for one entry as plain get/set properties.
 * The empty constructor leaves all three null, and nothing checks or links the values.
 */
using System.Windows.Media.Imaging;

namespace TrueSuite.FPR
{
    internal class FileProgramLockData
    {
        private BitmapImage m_strIcon;
        private string m_strFileName;
        private string m_strFilePath;
        public FileProgramLockData()
        {

        }

        public BitmapImage Icon
        {
            get { return m_strIcon; }
            set { m_strIcon = value; }
        }


        public string FileName
        {
            get { return m_strFileName; }
            set { m_strFileName = value; }
        }

        public string FilePath
        {
            get { return m_strFilePath; }
            set { m_strFilePath = value; }
        }
        
    }


}
