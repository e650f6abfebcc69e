using System;
using UnityEngine;

namespace Talmeria.Up {
    public static class Util {
        public static Vector2 Vector3To2(Vector3 v) {
            return new Vector2(v.x, v.y);
        }

        /// <summary>
        /// Signed angle in degrees from one vector to the other, y up and clockwise positive, in
        /// (-180, 180]. From (0, -1): to (-1, 0) gives 90, to (1, 0) gives -90, to (0, 1) gives 180.
        /// </summary>
        public static float GetAngle(Vector2 from, Vector2 to) {
            double cross = from.x * to.y - from.y * to.x;
            double dot = from.x * to.x + from.y * to.y;
            // Atan2 is counterclockwise positive, hence the minus.
            double angle = -Math.Atan2(cross, dot) * 180.0 / Math.PI;
            // -180 (a signed zero turned around) is the same direction as 180.
            if (-180.0 >= angle) {
                angle += 360.0;
            }
            return (float)angle;
        }
    }
}           // end of namespace
