<%@ Control Language="C#" Inherits="SelbeRio.Web.Base.UserControlBase" %>
<script runat="server">
    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        WantTestJavaScriptEnabled = true;
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        JavaScript.Text = IsJavaScriptEnabled.ToString();
        Greeting.Text = ResMan["Greeting"];
    }

    protected void Check_Click(object sender, EventArgs e)
    {
        ErrorText = (Name.Text.Length == 0) ? "Please enter a name." : string.Empty;
    }
</script>
<p>JavaScript enabled: <asp:Literal ID="JavaScript" runat="server" /></p>
<p><asp:TextBox ID="Name" runat="server" /> <asp:Button ID="Check" runat="server" Text="Check" OnClick="Check_Click" /></p>
<p><asp:Literal ID="Greeting" runat="server" /></p>
