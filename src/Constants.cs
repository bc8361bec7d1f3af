/// <summary>
/// Values shared by the whole game: the pixel scale of the art and the player's tag.
/// </summary>
public static class Constants
{
	public const float UNITS_PER_PIXEL = 0.01f;
	public const int PIXELS_PER_UNIT = 100;
	public const string PLAYER_TAG = "Player";
}
