/*
 * Records the current scene; LoadScene only stores it.
 */
namespace Helpers
{
    public class SceneNavigation
    {
        public SceneObject Current { get; private set; }

        public void LoadScene(SceneObject scene) => Current = scene;
    }
}
