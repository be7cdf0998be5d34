/// <summary>
/// Kinds of entity, with Undefined as the default value 0.
/// </summary>
public enum eEntityType {
	Undefined,
	Ship,
	Turret,
}
