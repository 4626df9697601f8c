namespace Torvotor.GuitarGame
{
    /// <summary>
    /// The demo game's manager: the scene it goes back to when the demo ends.
    /// </summary>
    public class GameManager
    {
        private static GameManager instance;

        public string baseSceneName;

        public static GameManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new GameManager();
                }
                return instance;
            }
        }
    }
}
