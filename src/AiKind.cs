public enum AiKind
{
	stop,
	walk,
	trace,
	escape,
	fly
}
