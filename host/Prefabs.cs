// The prefabs the scripts load by name: Tank, TankAI, TankM, Rocket0–Rocket4, player.
public static partial class Scenes
{
    static void Prefabs()
    {
    }
}
