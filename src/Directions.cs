/// <summary>
/// String names of the four directions, shared as constants.
/// </summary>
public class Directions
{
    public const string LEFT = "left";
    public const string RIGHT = "right";
    public const string UP = "up";
    public const string DOWN = "down";
}
