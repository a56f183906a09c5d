/*
 * Identifiers for the game's sounds, including two crowd loops and a horn.
 */
namespace Assets.Code
{
    public enum Sound
    {
        Bounce2,
        Swoosh,
        AirBall,
        RimShot,
        MadeShot1,
        MadeShot2,
        CrowdLoop1,
        CrowdLoop2,
        CrowdHorn
    }
}
