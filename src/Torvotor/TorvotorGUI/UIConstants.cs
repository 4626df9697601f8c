namespace Torvotor.TorvotorGUI
{
    public class UIConstants
    {
        /// <summary>
        /// The text a bool setting is stored as.
        /// </summary>
        public static string Bool(bool value)
        {
            return value ? "true" : "false";
        }
    }
}
