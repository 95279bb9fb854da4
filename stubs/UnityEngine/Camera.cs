// Stand-in for UnityEngine.Camera (Unity is not rebuilt here): an orthographic camera, nothing drawn.
namespace UnityEngine
{
    public class Camera : Component
    {
        public float orthographicSize { get; set; } = 5;

        public float aspect { get; set; } = 1;
    }
}
