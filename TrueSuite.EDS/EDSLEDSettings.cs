// The machine-wide settings of the sensor's light, kept beside the users in the data folder.
namespace TrueSuite.EDS
{
    /// <summary>
    /// The light settings: on or off, the light show's default colours or the user's colour, and
    /// the point picked on the colour wheel.
    /// </summary>
    public class EDSLEDSettings
    {
        public bool Enabled;
        public bool DefaultEnabled = true;
        /// <summary>
        /// The chosen colour ("#AARRGGBB"); "" when none was chosen.
        /// </summary>
        public string Color = "";
        public double PosX;
        public double PosY;
    }
}
