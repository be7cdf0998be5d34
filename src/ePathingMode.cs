/// <summary>
/// Chooses what PathFollower does past the last node: stop following, reverse direction, or wrap
/// back to node 0.
/// </summary>
public enum ePathingMode {
	Single,
	Patrolling,
	Looping,
}
