/// <summary>
/// Its only value is None, the type ScriptTests expects from F3DModifier.
/// </summary>
public enum F3DModifierType
{
	None
}
