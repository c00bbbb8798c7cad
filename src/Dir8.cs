/// <summary>
/// Eight directions and no direction. Neutral is 0 and the eight directions are 1..8
/// (EnemyController.RandomDir8); None and none are other names of Neutral.
/// </summary>
public enum Dir8
{
	Neutral = 0,
	None = Neutral,
	none = Neutral,
	Up,
	Down,
	Left,
	Right,
	UpLeft,
	UpRight,
	DownLeft,
	DownRight
}
