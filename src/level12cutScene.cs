/// <summary>
/// The level 12 cut scene: the same move as lvl11cutScene, to its own target.
/// </summary>
public class level12cutScene : lvl11cutScene
{
}
