/// <summary>
/// How an event starts: the act key beside it (act), touching it (self), or level start (auto).
/// </summary>
public enum TriggerKind
{
	none,
	act,
	self,
	auto
}
