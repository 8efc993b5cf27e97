/// <summary>
/// The parameters that a PlayMaker node sends with its command. Each kind of node has its own
/// class of parameters, and the handler registered for that class asks for each value by its type.
/// </summary>
public interface CommandParametersBase
{
	/// <summary>
	/// The parameter of type T; a type that the parameters do not carry throws.
	/// </summary>
	T GetInputParameters<T>();
}
