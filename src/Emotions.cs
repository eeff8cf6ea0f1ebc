/// <summary>
/// String constants for the emotion values a dialogue can carry.
/// </summary>
public class Emotions
{
	public const string NEUTRAL = "neutral";
	public const string QUESTION = "question";
	public const string ANXIOUS = "anxious";
	public const string GOOD = "good";
	public const string SAD = "sad";
}
