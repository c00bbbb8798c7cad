public enum BuActionKind
{
	wait,
	speed,
	call,
	moveBy,
	jumpBy,
	rotateBy,
	shake,
	sequence,
	parallel
}

public enum BuEase
{
	linear,
	inoutCos,
	inCos,
	outCos,
	Sin,
	Const
}

public delegate void _BuActionCall ();
