/*
 * Renders one tree-grid row cell as an indented div holding a plus/minus image or a same-sized
 * spacer, followed by the HTML-encoded text, and turns a click on it into a postback. The click
 * argument packs the row index and the current expanded state as "index|state". On postback the
 * control parses that argument, stores the opposite state in Expanded and raises Click with a
 * ClickEventArgs carrying the row and the new state. Expanded, Level, RowIndex and Text live in
 * plain fields, not view state, so they hold only what was set on the current request's instance.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace TreeGridListHelper
{
    [ToolboxData("<{0}:TreeGridTemplateControl runat=server></{0}:TreeGridTemplateControl>")]
    public class TreeGridTemplateControl : WebControl, IPostBackEventHandler
    {
        private bool expanded;
        private int level;
        private int rowIndex;
        private string text;
        /// <summary>
        /// Backs the Click event; stays null until a subscriber is added.
        /// </summary>
        private ClickHandler handler;

        public event ClickHandler Click
        {
            add
            {
                handler += value;
            }
            remove
            {
                handler -= value;
            }
        }

        public TreeGridTemplateControl()
            : base()
        {
            // Starts with the toggle image shown, matching the DefaultValue on PlusMinusVisible.
            this.PlusMinusVisible = true;
        }

        [Bindable(true)]
        [Category("Appearance")]
        [DefaultValue(true)]
        [Localizable(true)]
        public bool Expanded
        {
            get
            {
                return this.expanded;
            }

            set
            {
                this.expanded = value;
            }
        }

        [Bindable(true)]
        [Category("Appearance")]
        [DefaultValue("")]
        [Localizable(true)]
        public int Level
        {
            get
            {
                return this.level;
            }

            set
            {
                this.level = value;
            }
        }

        private string NodeIndent
        {
            get
            {
                // Each level adds 10 pixels and level 0 still gets 10; for example, Level 2 gives
                // (2 + 1) * 10 = 30, rendered as padding-left 30px.
                return ((this.Level + 1) * 10).ToString();
            }
        }

        [Bindable(true)]
        [Category("Appearance")]
        [DefaultValue(true)]
        [Localizable(true)]
        public bool PlusMinusVisible { get; set; }

        public int RowIndex
        {
            get
            {
                return this.rowIndex;
            }

            set
            {
                this.rowIndex = value;
            }
        }

        [Bindable(true)]
        [Category("Appearance")]
        [DefaultValue("")]
        [Localizable(true)]
        public string Text
        {
            get
            {
                return this.text;
            }

            set
            {
                this.text = value;
            }
        }

        #region IPostBackEventHandler Members

        void IPostBackEventHandler.RaisePostBackEvent(string args)
        {
            this.RaisePostBackEvent(args);
        }

        #endregion

        public virtual void RaisePostBackEvent(string eventArgument)
        {
            // The argument "5|True" sets Expanded to false for row 5. Any second part other than
            // exactly "True", such as "False", sets it to true. An argument without '|' throws
            // IndexOutOfRangeException.
            this.Expanded = eventArgument.Split('|')[1] == "True" ? false : true;
            // A non-numeric first part makes Convert.ToInt32 throw FormatException.
            int rowIndex = Convert.ToInt32(eventArgument.Split('|')[0]);
            if (this.handler != null)
            {
                // Subscribers receive the state after the toggle, not the one that was rendered.
                this.handler(this, new ClickEventArgs(rowIndex, this.Expanded));
            }
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            if (this.PlusMinusVisible)
            {
                // Queued before the outer div begins, so the handler goes on the whole row cell.
                // Bool formatting yields "True" or "False", matching the check in
                // RaisePostBackEvent. Without the toggle image the cell posts nothing back.
                writer.AddAttribute("onclick", this.Page.ClientScript.GetPostBackEventReference(this, String.Format("{0}|{1}", this.RowIndex, this.Expanded)));
            }

                writer.AddStyleAttribute(HtmlTextWriterStyle.PaddingLeft, this.NodeIndent + "px");
                writer.RenderBeginTag(HtmlTextWriterTag.Div);
                //Add Expand/Collapse Image
                writer.AddStyleAttribute(HtmlTextWriterStyle.Width, "17px");
                writer.AddStyleAttribute(HtmlTextWriterStyle.Height, "15px");
                if (this.PlusMinusVisible)
                {
                    // Shows exp.gif when expanded and col.gif when collapsed; the 17x15 size set
                    // above applies to this image.
                    writer.AddAttribute("src", this.Expanded ? "images/exp.gif" : "images/col.gif");
                    writer.AddStyleAttribute(HtmlTextWriterStyle.VerticalAlign, "middle");
                    writer.RenderBeginTag(HtmlTextWriterTag.Img);
                }
                else
                {
                    // The empty floated div takes the image's size, so text lines up with rows
                    // that do show a toggle.
                    writer.AddStyleAttribute("float", "left");
                    writer.RenderBeginTag(HtmlTextWriterTag.Div);
                }
                // Closes the image or spacer, so the text is written inside the outer div after
                // it.
                writer.RenderEndTag();
                {
                    writer.Write("{0}", HttpUtility.HtmlEncode(this.Text));
                }

                writer.RenderEndTag();

                this.Page.ClientScript.GetPostBackEventReference(this, "TreeColumnTemplateControl");
        }
    }

    public class ClickEventArgs : EventArgs
    {
        private bool expanded;
        private int rowIndex;

        public ClickEventArgs(int rowIndex, bool expanded)
            : base()
        {
            this.rowIndex = rowIndex;
            this.expanded = expanded;
        }

        public bool Expanded
        {
            get
            {
                return this.expanded;
            }
        }

        public int RowIndex
        {
            get
            {
                return this.rowIndex;
            }
        }
    }

    public delegate void ClickHandler(object sender, ClickEventArgs args);
}
