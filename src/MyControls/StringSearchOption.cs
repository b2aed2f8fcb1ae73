namespace MyControls
{
	/// <summary>
	/// Integer codes passed as compareType to MyList searches.
	/// </summary>
	public class StringSearchOption
	{
		public const int Equal = 0;
		public const int Contains = 1;
		public const int StartsWith = 2;
		public const int EndsWith = 3;

	}
}
