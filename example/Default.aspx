<%@ Page Language="C#" Inherits="SelbeRio.Web.Base.PageBase" %>
<%@ Register TagPrefix="sr" Namespace="SelbeRio.Web.Controls" Assembly="SelbeRio.Web" %>
<%@ Register TagPrefix="example" TagName="Demo" Src="~/Demo.ascx" %>
<%@ Import Namespace="System.Data" %>
<%@ Import Namespace="SelbeRio.Core.Data" %>
<%@ Import Namespace="SelbeRio.Web" %>
<%@ Import Namespace="SelbeRio.Web.Caching" %>
<%@ Import Namespace="SelbeRio.Web.Common" %>
<%@ Import Namespace="SelbeRio.Web.Controls" %>
<script runat="server">
    /// <summary>
    /// The application's strings, kept in code here
    /// </summary>
    class ExampleStrings : DBStringResourceManagerBase
    {
        public override string this[string name]
        {
            get { return (name == "Greeting") ? "Hello from the application's string resources." : name; }
        }
    }

    static int reads;
    DataTable numbers;

    /// <summary>
    /// The database operation of the example: 95 numbered items
    /// </summary>
    static DataSet ReadNumbers()
    {
        reads++;
        DataSet ds = new DataSet();
        DataTable table = ds.Tables.Add("Numbers");
        table.Columns.Add("Item", typeof(string));
        for (int i = 1; i <= 95; i++)
        {
            table.Rows.Add("Item " + i);
        }
        return ds;
    }

    protected override void OnInit(EventArgs e)
    {
        LibraryConfiguration configuration = LibraryConfiguration.Current;
        ErrorTextControl = ErrorBox;
        ResMan = new ExampleStrings();
        AutoDataBind = true;
        base.OnInit(e);
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        numbers = AdoNetWebCacheManager.Current.GetDataSet("numbers", new AdoNetWebCacheItemInformation(
            new AdoNetCacheDBOperation(ReadNumbers), AdoNetWebCacheItemScope.PerHttpSession)).Tables[0];
        Reads.Text = reads.ToString();
        if (!IsPostBack)
        {
            Pager.TotalItemCount = numbers.Rows.Count;
        }
        ShowItems();

        QueryString link = new QueryString();
        link["color"] = "green";
        link["note"] = "Grüße & more = fun";
        SelfLink.NavigateUrl = "Default.aspx?" + link.Encode();
        Values.Text = HttpUtility.HtmlEncode(QS["color"] + " / " + QS["note"]);
        if (!IsPostBack)
        {
            FormHelper.SelectDropDownListByValue(Colors, QS["color"]);
        }
    }

    protected void Pager_PageChanged(object sender, PostBackGooglePagerPageChangeEventArgs e)
    {
        ShowItems();
    }

    void ShowItems()
    {
        Items.Text = string.Empty;
        for (int i = Pager.LowerItemIndex; i <= Pager.UpperItemIndex; i++)
        {
            Items.Text += "<li>" + numbers.Rows[i][0] + "</li>";
        }
    }
</script>
<html>
<head><title>SelbeRio.Web example</title></head>
<body>
<form runat="server">
    <div id="ErrorBox" runat="server" visible="false" style="color: red"></div>
    <h2>Items (page <%= Pager.CurrentPageNumber + 1 %> of <%= Pager.PagesCount %>)</h2>
    <ul><asp:Literal ID="Items" runat="server" /></ul>
    <sr:PostBackGooglePager ID="Pager" runat="server" ItemsPerPage="10" OnPageChanged="Pager_PageChanged" />
    <p>The item list was read <asp:Literal ID="Reads" runat="server" /> time(s) since start; this session reads it from its cache.</p>
    <h2>Encrypted link</h2>
    <p><asp:HyperLink ID="SelfLink" runat="server" Text="Open this page with encrypted values" /></p>
    <p>Values from the query string: <asp:Literal ID="Values" runat="server" /></p>
    <asp:DropDownList ID="Colors" runat="server">
        <asp:ListItem Value="red">Red</asp:ListItem>
        <asp:ListItem Value="green">Green</asp:ListItem>
        <asp:ListItem Value="blue">Blue</asp:ListItem>
    </asp:DropDownList>
    <h2>User control</h2>
    <example:Demo ID="Demo" runat="server" />
</form>
</body>
</html>
