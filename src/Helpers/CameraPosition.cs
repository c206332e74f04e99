/*
 * Serializable holder of a camera's position, rotation and field of view.
 */
using System;
using System.Numerics;

namespace Helpers
{
    [Serializable]
    public class CameraPosition
    {
        public Vector3 Position;
        public Vector3 Rotation;
        public float fieldOfView;
    }
}
