/// <summary>
/// XORs each character with 'Z' and interns the result, so applying it twice restores the input.
/// </summary>
internal static class TextCodec
{
	internal static string XorText(string text)
	{
		char[] array = text.ToCharArray();
		int num = array.Length;
		while (--num >= 0)
		{
			array[num] = (char)((int)array[num] ^ 'Z');
		}
		return string.Intern(new string(array));
	}
}
