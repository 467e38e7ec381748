<%@ Page Language="C#" %>
<%@ Register TagPrefix="tg" Namespace="TreeGridListHelper" Assembly="TreeGridListHelper" %>
<script runat="server">
    // The tree in outline order: an item's children follow it, one level deeper.
    static readonly string[] Texts = { "Fruit", "Apples & pears", "Citrus", "Lemons", "Oranges", "Vegetables <fresh>", "Carrots", "Bread" };
    static readonly int[] Levels = { 0, 1, 1, 2, 2, 0, 1, 0 };

    // The control keeps its properties in fields, so the page keeps which items are expanded.
    bool[] Open
    {
        get { return (bool[])ViewState["open"] ?? new bool[Texts.Length]; }
        set { ViewState["open"] = value; }
    }

    void Row_Click(object sender, ClickEventArgs e)
    {
        bool[] open = Open;
        open[e.RowIndex] = e.Expanded;
        Open = open;
    }

    void Page_PreRender(object sender, EventArgs e)
    {
        bool[] open = Open;
        var rows = new System.Collections.ArrayList();
        int hideBelow = int.MaxValue;
        for (int i = 0; i < Texts.Length; i++)
        {
            if (Levels[i] > hideBelow) continue;
            hideBelow = open[i] ? int.MaxValue : Levels[i];
            bool hasChildren = i + 1 < Texts.Length && Levels[i + 1] > Levels[i];
            rows.Add(new { Index = i, Text = Texts[i], Level = Levels[i], Expanded = open[i], HasChildren = hasChildren });
        }
        Grid.DataSource = rows;
        Grid.DataBind();
    }
</script>
<html>
<body>
    <form runat="server">
        <asp:GridView ID="Grid" runat="server" AutoGenerateColumns="false" ShowHeader="false">
            <Columns>
                <asp:TemplateField>
                    <ItemTemplate>
                        <tg:TreeGridTemplateControl ID="Row" runat="server" OnClick="Row_Click"
                            Text='<%# Eval("Text") %>' Level='<%# Eval("Level") %>' RowIndex='<%# Eval("Index") %>'
                            Expanded='<%# Eval("Expanded") %>' PlusMinusVisible='<%# Eval("HasChildren") %>' />
                    </ItemTemplate>
                </asp:TemplateField>
            </Columns>
        </asp:GridView>
    </form>
</body>
</html>
