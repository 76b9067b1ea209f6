// Every public static void method of Scenes without parameters builds the scene named after it.
public static partial class Scenes
{
}
