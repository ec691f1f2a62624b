namespace TaldeTec
{
	/// <summary>
	/// How OpenSession opens a new session.
	/// </summary>
	public enum EAgtSessionMode
	{
		eAgtOpenNormal = 0,
	}
}
