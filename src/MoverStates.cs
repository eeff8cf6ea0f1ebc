/// <summary>
/// Named string constants for movement modes: walk, sneak and run.
/// </summary>
public class MoverStates
{
    public const string WALK = "walk";
    public const string SNEAK = "sneak";
    public const string RUN = "run";
}
