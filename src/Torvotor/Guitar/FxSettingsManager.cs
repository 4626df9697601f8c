namespace Torvotor.Guitar
{
    /// <summary>
    /// Keeps the SpecialEffects setting applied: read at start and again on every settings change.
    /// </summary>
    public class FxSettingsManager
    {
        public static bool SpecialEffects { get; private set; }

        public static void Init()
        {
            Apply();
            Settings.OnSettingsChange += Apply;
        }

        private static void Apply()
        {
            SpecialEffects = Settings.Instance.GetBoolValue(Settings.SettingsValuesNames.SpecialEffects);
        }
    }
}
