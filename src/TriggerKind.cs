/// <summary>
/// How an event starts: act beside it (action is another name of act), touch it (self), or at
/// level start (auto).
/// </summary>
public enum TriggerKind
{
	none,
	act,
	action = act,
	self,
	auto
}
