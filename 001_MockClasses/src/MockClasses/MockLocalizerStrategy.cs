/*
 * Localizer strategy that returns the input text unchanged, including null.
 */
namespace MockClasses
{
    public class MockLocalizerStrategy : ILocalizerStrategy
    {
        public string Localize( string originalText )
        {
            return originalText;
        }
    }
}
