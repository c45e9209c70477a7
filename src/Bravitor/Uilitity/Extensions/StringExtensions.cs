namespace Bravitor.Uilitity.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// True when the string is neither null nor empty.
        /// </summary>
        public static bool IsNotNullOrEmpty(this string value)
        {
            return !string.IsNullOrEmpty(value);
        }
    }
}
