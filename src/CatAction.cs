/// <summary>
/// Ten named values; idlestand4 is first, so it is the zero default.
/// </summary>
public enum CatAction {
	idlestand4, idlestand2, idlesit, idlelie, walk, run, jump, nail_pole, play, eat
}
