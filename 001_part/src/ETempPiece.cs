/// <summary>
/// Fields of one help-request slot of a recipe's pieces: state (0 none, 1 asked and waiting, 2 a
/// friend answered), etime (the request's end time in server seconds), froleId (the friend who
/// answered).
/// </summary>
public enum ETempPiece
{
	state,
	etime,
	froleId
}
