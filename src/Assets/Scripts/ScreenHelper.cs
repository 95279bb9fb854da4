/*
 * Gives the world rectangle an orthographic camera sees: half height is orthographicSize and half
 * width is that times aspect, so size 5 and aspect 2 span 20 by 10.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public static class ScreenHelper
    {
        public static ScreenBounds GetBounds(Camera camera)
        {
            var position = camera.transform.position;
            var halfHeight = camera.orthographicSize;
            var halfWidth = halfHeight * camera.aspect;
            return new ScreenBounds(position.x - halfWidth, position.x + halfWidth, position.y + halfHeight, position.y - halfHeight);
        }
    }
}
