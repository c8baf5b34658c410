/// <summary>
/// Describes one scene transition: direction, source and target scenes, level number and a fixed
/// 0.5 second duration. Only cancelTransition can change after construction.
/// </summary>
public class TransitionInfo
{
	public enum Direction
	{
		LeftToRight,
		RightToLeft,
		BottomToTop
	}

	public readonly Direction direction;
	public readonly string fromSceneName;
	public readonly string toSceneName;
	public readonly float duration;
	public readonly int levelNo = CustomSceneManager.UnassignedLevelNo;
	/// <summary>
	/// CustomSceneManager reads this after the out phase and skips loading the target scene when it
	/// is true.
	/// </summary>
	public bool cancelTransition = false;

	public TransitionInfo(Direction direction, string fromSceneName, string toSceneName, int levelNo = CustomSceneManager.UnassignedLevelNo)
	{
		this.direction = direction;
		this.fromSceneName = fromSceneName;
		this.toSceneName = toSceneName;
		this.duration = 0.5f;
		this.levelNo = levelNo;
	}
}
