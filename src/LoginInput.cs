/// <summary>
/// Input that accepts only ASCII letters, digits, underscore, dot and hyphen; ValidateIt returns
/// the null character for any other character.
/// </summary>
class LoginInput : UIInput
{
	void Start()
	{
		onValidate += ValidateIt;
	}

	char ValidateIt(string value, int index, char character)
	{
		if (character >= 'A' && character <= 'Z')
			return character;
		if (character >= 'a' && character <= 'z')
			return character;
		if (character >= '0' && character <= '9')
			return character;
		if (character == '_')
			return character;
		if (character == '.')
			return character;
		if (character == '-')
			return character;
		return '\x0';
	}
}
