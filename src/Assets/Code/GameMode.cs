/*
 * The two ways a round can be played; Director starts in Interactive.
 */
namespace Assets.Code
{
    public enum GameMode
    {
        Auto,
        Interactive
    }
}
