/// <summary>
/// The level 17 cut scene: the same move as lvl11cutScene, to its own target.
/// </summary>
public class lvl17cutScene : lvl11cutScene
{
}
