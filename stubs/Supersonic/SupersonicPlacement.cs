// Stand-in for Supersonic's SupersonicPlacement (ads SDK): only named as a return type by the game's SupersonicIAgent.
public class SupersonicPlacement
{
}
