/*
 * Checks the ToBase64 and TryParseBase64 string extensions: UTF-8 encoding with a non-ASCII
 * letter, a round trip, and how null, empty and non-Base64 input are handled.
 */
using BriviTec.Mobile.Extensions;
using Xunit;

namespace BriviTec.Mobile.Tests
{
    public class StringExtensionsTests
    {
        [Fact]
        public void Base64_RoundTripsUtf8Text()
        {
            var encoded = "{\"data\":{\"username\":\"NIÑO\"}}".ToBase64();

            // This is standard Base64 of the UTF-8 bytes, in which Ñ takes two bytes. Any other
            // text encoding would produce a different string.
            Assert.Equal("eyJkYXRhIjp7InVzZXJuYW1lIjoiTknDkU8ifX0=", encoded);
            Assert.True(encoded.TryParseBase64(out var decoded));
            Assert.Equal("{\"data\":{\"username\":\"NIÑO\"}}", decoded);
        }

        [Fact]
        public void Base64_PassesNullAndEmptyBack_AndRefusesWhatIsNotBase64()
        {
            // ToBase64 hands null and empty back unchanged.
            Assert.Null(((string)null).ToBase64());
            Assert.Equal(string.Empty, string.Empty.ToBase64());
            // Empty input is refused, yet the out value is set to empty. Input that is not Base64
            // is also refused, but leaves the out value null.
            Assert.False(string.Empty.TryParseBase64(out var empty));
            Assert.Equal(string.Empty, empty);
            Assert.False("not base64!".TryParseBase64(out var invalid));
            Assert.Null(invalid);
        }
    }
}
