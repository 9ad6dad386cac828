using SelbeRio.Web.Common;
using Xunit;

namespace SelbeRio.Web.Tests
{
    public class CryptTests
    {
        [Fact]
        public void EncodeThenDecodeOnAnotherInstanceGivesTheValuesBack()
        {
            QueryString qs = new QueryString();
            qs["id"] = "42";
            qs["text"] = "a&b=c d äöü";
            qs["empty"] = "";
            string encoded = qs.Encode();
            Assert.Equal(System.Web.HttpUtility.UrlEncode(System.Web.HttpUtility.UrlDecode(encoded)), encoded);

            Crypt read = new Crypt();
            read.Decode(encoded);
            Assert.Equal(2, read.Count);
            Assert.Equal("42", read["id"]);
            Assert.Equal("a&b=c d äöü", read["text"]);
        }

        [Fact]
        public void TextNotMadeByEncodeDecodesToEmpty()
        {
            QueryString qs = new QueryString();
            qs.Decode("id=4&a=1");
            Assert.Equal(0, qs.Count);
        }
    }
}
