/*
 * Provides an owner-drawn drop-down list whose items are drawn in dark grey at FontSizeForItem
 * points. Each item's text is moved down by TopPosition pixels. DataRowView items show their
 * "Name" column, and any other item shows its ToString text. OnMeasureItem answers with this
 * class's ItemHeight value.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace AlsaTec.ShouYin.customerControl
{
    public class ComBoxCustomer : ComboBox
    {
        /// <summary>
        /// Pixels added to each item's top edge before its text is drawn. The default of 1 starts
        /// the text one pixel below the item bounds.
        /// </summary>
        public int TopPosition { get; set; }
        /// <summary>
        /// This property has the same name as ComboBox.ItemHeight but is declared here, so it hides
        /// the base property instead of setting it. Only OnMeasureItem reads it.
        /// </summary>
        public int ItemHeight { get; set; }
        public float FontSizeForItem { get; set; }

        private IContainer components = null;

        public ComBoxCustomer()
        {
            InitializeComponent();
            TopPosition = 1;
            ItemHeight = 30;
            FontSizeForItem = 11;
            this.BackColor = Color.White;
            this.DrawMode = DrawMode.OwnerDrawFixed;
            // DropDownList makes the text area read-only, so a value can only be chosen from
            // Items.
            this.DropDownStyle = ComboBoxStyle.DropDownList;
            this.Font = new Font("微软雅黑", 15F);
            this.FlatStyle = FlatStyle.Standard;
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            base.OnDrawItem(e);
            // An index of -1 arrives when there is no item to paint, so Items is not indexed in
            // that case.
            if (e.Index == -1)
            {
                return;
            }
            e.DrawBackground();
            Brush brush = new SolidBrush(System.Drawing.Color.FromArgb(51, 51, 51));
            Font font = new Font("微软雅黑", FontSizeForItem);
            int j = (e.Index == -1) ? 0 : e.Index;
            RectangleF rect = new RectangleF();
            rect.X = e.Bounds.X;
            // With the default TopPosition of 1, an item whose Bounds.Y is 30 gets its text laid
            // out from y 31, and the full bounds height is kept.
            rect.Y = e.Bounds.Y + TopPosition;
            rect.Width = e.Bounds.Width;
            rect.Height = e.Bounds.Height;
            // A DataRowView's ToString gives its type name, so this comparison detects bound rows.
            // Those rows must have a "Name" column.
            if ("System.Data.DataRowView".Equals(Items[j].ToString()))
            {
                e.Graphics.DrawString(((System.Data.DataRowView)Items[j])["Name"].ToString(), font, brush, rect, StringFormat.GenericDefault);
            }
            else
            {
                e.Graphics.DrawString(Items[j].ToString(), font, brush, rect, StringFormat.GenericDefault);
            }
            e.DrawFocusRectangle();
        }

        protected override void OnMeasureItem(MeasureItemEventArgs e)
        {
            base.OnMeasureItem(e);
            e.ItemHeight = this.ItemHeight;
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            this.Enabled = false;
            this.Enabled = true;
            base.OnSelectedIndexChanged(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
        }
    }
}
