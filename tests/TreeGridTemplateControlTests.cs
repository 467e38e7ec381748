/*
 * Renders a tree grid row control inside a fresh Page and checks its HTML for indentation, the
 * expand or collapse image, the postback script and encoded text. Postbacks are then raised
 * directly through IPostBackEventHandler to check that the expanded state flips and that Click
 * carries the row index.
 */
using System;
using System.IO;
using System.Web.UI;
using TreeGridListHelper;
using Xunit;

namespace TreeGridListHelper.Tests
{
    public class TreeGridTemplateControlTests
    {
        /// <summary>
        /// Every test hosts its control in a new Page before rendering it or raising postbacks.
        /// </summary>
        private static TreeGridTemplateControl InPage(TreeGridTemplateControl control)
        {
            new Page().Controls.Add(control);
            return control;
        }

        private static string Render(TreeGridTemplateControl control)
        {
            var text = new StringWriter();
            InPage(control).RenderControl(new HtmlTextWriter(text));
            return text.ToString();
        }

        [Fact]
        public void RendersIndentedRowWithImagePostBackAndEncodedText()
        {
            var html = Render(new TreeGridTemplateControl { ID = "row", Level = 2, RowIndex = 3, Expanded = true, Text = "<b>A & B</b>" });
            // Level 2 is expected to render as 30px of left padding.
            Assert.Contains("padding-left:30px", html);
            Assert.Contains("src=\"images/exp.gif\"", html);
            // The postback argument is RowIndex and Expanded joined by "|", here "3|True",
            // HTML-encoded inside onclick.
            Assert.Contains("onclick=\"__doPostBack(&#39;row&#39;,&#39;3|True&#39;)\"", html);
            Assert.Contains("&lt;b&gt;A &amp; B&lt;/b&gt;", html);
            // A default control is not expanded, so it shows the collapsed image.
            Assert.Contains("images/col.gif", Render(new TreeGridTemplateControl()));
        }

        [Fact]
        public void RendersSpacerWithoutImageOrClickWhenPlusMinusIsHidden()
        {
            var html = Render(new TreeGridTemplateControl { PlusMinusVisible = false, Text = "leaf" });
            Assert.Contains("float:left", html);
            Assert.DoesNotContain("<img", html);
            Assert.DoesNotContain("onclick", html);
        }

        [Fact]
        public void PostBackFlipsStateAndRaisesClickWithRowIndex()
        {
            var control = InPage(new TreeGridTemplateControl());
            ClickEventArgs raised = null;
            control.Click += (sender, args) => raised = args;
            ((IPostBackEventHandler)control).RaisePostBackEvent("3|True");
            Assert.Equal(3, raised.RowIndex);
            Assert.False(raised.Expanded);
            Assert.False(control.Expanded);
            ((IPostBackEventHandler)control).RaisePostBackEvent("3|False");
            Assert.True(raised.Expanded);
        }

        [Fact]
        public void PostBackWithoutSubscriberFlipsStateAndWithoutBarThrows()
        {
            IPostBackEventHandler control = InPage(new TreeGridTemplateControl());
            // Without a Click subscriber the state still flips and nothing throws.
            control.RaisePostBackEvent("0|False");
            Assert.True(((TreeGridTemplateControl)control).Expanded);
            // An argument with no "|" separator throws IndexOutOfRangeException.
            Assert.Throws<IndexOutOfRangeException>(() => control.RaisePostBackEvent("3"));
        }
    }
}
