namespace Helpers
{
    /// <summary>Opens a game scene (from the game's notifications); the editor has no game scenes, so the request is only kept.</summary>
    public class SceneNavigation
    {
        public SceneObject Current { get; private set; }

        public void LoadScene(SceneObject scene) => Current = scene;
    }
}
