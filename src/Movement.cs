/*
 * Names the four screen directions, Up, Down, Left and Right.
 */
namespace BackgammonMobile
{
    internal enum Movement
    {
        Up,
        Down,
        Left,
        Right
    }
}
