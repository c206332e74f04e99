/*
 * An empty MonoBehaviour that IntegerInputElement attaches to a GameObject and hands to
 * Debounce.Run.
 */
using UnityEngine;

namespace Scenes.Elements
{
    public class DummyClass : MonoBehaviour
    {
    }
}
