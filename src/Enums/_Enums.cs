/*
 * Gameplay enums for movement directions, mover colors, mover lifecycle states and enemy-or-friend
 * kinds.
 */
using UnityEngine;

namespace Enums
{
    public enum Direction { Left, Up, Right, Down, None, LeftUp, UpRight, RightDown, DownLeft };
    public enum RRColor { Red = 1, Blue = 2, Purple = 3, Green = 4 }
    public enum MoverState { Inactive, OnScene, Dying }
    public enum MoverType { Enemy, Friend, None }
}
