/*
 * Tests three things. It checks that QueryString encoding round-trips and that text not made by
 * Encode is rejected. It checks how FormHelper picks a drop-down item by value. It checks what
 * LoggingInformation.WebEnvironment reports about the current request, view state and session.
 */
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using SelbeRio.Web.Common;
using Xunit;

namespace SelbeRio.Web.Tests
{
    public class CommonTests
    {
        [Fact]
        public void EncodeThenDecodeOnAnotherInstanceGivesTheValuesBack()
        {
            QueryString qs = new QueryString();
            qs["id"] = "42";
            qs["text"] = "a&b=c d äöü";
            qs["empty"] = "";
            string encoded = qs.Encode();
            // Decoding then URL-encoding again gives the same text, so the encoded form can go
            // after '?' in a link unchanged.
            Assert.Equal(System.Web.HttpUtility.UrlEncode(System.Web.HttpUtility.UrlDecode(encoded)), encoded);

            // A separate plain Crypt instance decodes the text, so no state of the encoding
            // instance is needed.
            Crypt read = new Crypt();
            read.Decode(encoded);
            // Only 2 entries come back: the entry with the empty value is not restored.
            Assert.Equal(2, read.Count);
            Assert.Equal("42", read["id"]);
            Assert.Equal("a&b=c d äöü", read["text"]);
        }

        [Fact]
        public void TextNotMadeByEncodeDecodesToEmpty()
        {
            QueryString qs = new QueryString();
            // Ordinary query text yields an empty collection and no exception.
            qs.Decode("id=4&a=1");
            Assert.Empty(qs);
            qs.Decode("a=1");
            Assert.Empty(qs);
        }

        [Fact]
        public void DropDownSelectionTakesTheFirstMatchAndClearsTheOthers()
        {
            DropDownList list = new DropDownList();
            list.Items.Add("a");
            list.Items.Add("B");
            list.Items.Add("b");
            list.Items[0].Selected = true;

            // The default comparison is case-sensitive, so "b" selects index 2 only, and the
            // earlier selection of index 0 is cleared.
            Assert.True(FormHelper.SelectDropDownListByValue(list, "b"));
            Assert.False(list.Items[0].Selected || list.Items[1].Selected);
            Assert.True(list.Items[2].Selected);

            // Ignoring case, the first match is "B" at index 1, and index 2 is cleared.
            Assert.True(FormHelper.SelectDropDownListByValue(list, "b", FormHelper.CompareCaseKind.CaseInsensitive));
            Assert.True(list.Items[1].Selected);
            Assert.False(list.Items[2].Selected);

            // A null value returns false and leaves the current selection as it was.
            Assert.False(FormHelper.SelectDropDownListByValue(list, null));
            Assert.True(list.Items[1].Selected);
            Assert.False(FormHelper.SelectDropDownListByValue(null, "a"));
            Assert.False(FormHelper.SelectDropDownListByValue(list, "c"));
        }

        [Fact]
        public void WebEnvironmentDescribesRequestViewStateAndSession()
        {
            HttpSessionStateContainer session = Web.NewSession();
            HttpContext context = Web.Request("__VIEWSTATE=" + new string('v', 300), session);
            ((IHttpSessionState)session)["user"] = "anna";
            context.Handler = new Page();

            string text = LoggingInformation.WebEnvironment;
            Assert.Contains("Absolute URI: http://127.0.0.1/Default.aspx?__VIEWSTATE=vvv", text);
            Assert.Contains("Referer URI: (null)", text);
            Assert.Contains("User host address: 127.0.0.1", text);
            Assert.Contains("Resolved user host address: "
                + SelbeRio.Core.Logging.LoggingInformation.DnsGetHostEntryName("127.0.0.1") + ",", text);
            Assert.Contains("HTTP method: GET", text);
            // The full length of 300 is reported, while the value itself is cut to its first 200
            // characters followed by "... (cut).".
            Assert.Contains("View state value length: 300 characters", text);
            Assert.Contains("View state value: " + new string('v', 200) + "... (cut).", text);
            Assert.Contains("Session element count: 1", text);
            Assert.Contains("'user' ('System.String')]: 'anna'", text);
            // xUnit's argument order makes this check that LoggingInformation.All ends with the
            // web environment text.
            Assert.EndsWith(text, LoggingInformation.All);

            Web.NoRequest();
            // Without a request the web environment text is empty.
            Assert.Equal("", LoggingInformation.WebEnvironment);
        }
    }
}
