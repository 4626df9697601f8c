using Torvotor.Guitar;

namespace Torvotor.TorvotorGUI
{
    /// <summary>
    /// Button that switches between the play modes; the scene manager loads sceneToLoad.
    /// </summary>
    public class PlayModeButton : UIButtonSceneManagerClick
    {
        public GameManager.Scenes sceneToLoad;
    }
}
