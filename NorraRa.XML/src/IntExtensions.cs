namespace NorraRa.Library
{
    public static class IntExtensions
    {
        /// <summary>
        /// The value with zeros in front up to the given length: 42, 6 gives "000042".
        /// </summary>
        public static string LeadingZeros(this int value, int length)
        {
            return value.ToString("D" + length);
        }
    }
}
