/// <summary>
/// Holds the difficulty levels as GameState counts them: 0 easy, 1 medium, 2 hard.
/// </summary>
public class AndroidGameManager {

	public enum DIFFICULTY_LEVEL {
		EASY = 0,
		MEDIUM,
		HARD
	}
}
