/*
 * Names the two sides' chip colours, Blue and Red.
 */
namespace BackgammonMobile
{
    internal enum Chip
    {
        Blue,
        Red
    }
}
