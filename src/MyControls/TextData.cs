namespace MyControls
{
	/// <summary>
	/// A text wrapper; MyClassManager.GetPropertyValue reads its value.
	/// </summary>
	public class TextData
	{
		public string value { get; set; }
	}
}
