namespace Tagman
{
	/// <summary>
	/// Short name of Model.Common.
	/// </summary>
	internal class C : Model.Common
	{
	}
}
