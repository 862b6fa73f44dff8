/*
 * Drives the TreeShow window without showing it, calling its mouse and paint handlers directly and
 * checking the painted tree area for highlight colours. Clicks on a head-table cell and on a
 * transaction row switch shading on and off. The condition-tree button toggles the light-blue
 * picture, and that choice survives a rebuild caused by changing the minimum support count.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace fpTree.Tests
{
    public class TreeShowTests
    {
        /// <summary>
        /// 向窗口发送鼠标事件，并把窗口绘制到位图中
        /// </summary>
        private class TestTreeShow : TreeShow
        {
            public void ClickAt(int x, int y)
            {
                // A click is a left-button press followed by a release at the same point.
                var e = new MouseEventArgs(MouseButtons.Left, 1, x, y, 0);
                OnMouseDown(e);
                OnMouseUp(e);
            }

            public Bitmap PaintToBitmap()
            {
                var bitmap = new Bitmap(ClientSize.Width, ClientSize.Height);
                using (var g = Graphics.FromImage(bitmap))
                {
                    // Painting straight into the bitmap's Graphics gives the picture without
                    // showing the form; the caller disposes the bitmap.
                    OnPaint(new PaintEventArgs(g, ClientRectangle));
                }
                return bitmap;
            }

            /// <summary>
            /// 树区域中符合条件的像素个数
            /// </summary>
            public int TreePixels(Func<Color, bool> match)
            {
                using (var bitmap = PaintToBitmap())
                {
                    var count = 0;
                    // Samples every second column from x 240 and every second row, so the count
                    // covers only about a quarter of the matching pixels; the tests compare it
                    // with zero only.
                    for (var x = 240; x < bitmap.Width; x += 2)
                    {
                        for (var y = 0; y < bitmap.Height; y += 2)
                        {
                            if (match(bitmap.GetPixel(x, y)))
                            {
                                count++;
                            }
                        }
                    }
                    return count;
                }
            }
        }

        private static bool Pink(Color c)
        {
            return c.R > 200 && c.G < 160 && c.B > 140;
        }

        private static bool GreenYellow(Color c)
        {
            return c.R > 120 && c.G > 220 && c.B < 120;
        }

        private static bool LightBlue(Color c)
        {
            // An exact match, unlike the range checks in Pink and GreenYellow.
            return c == Color.FromArgb(173, 216, 230);
        }

        [Fact]
        public void ClicksOnHeadCellAndTransactionRow_ShadeTheTree()
        {
            using (var form = new TestTreeShow())
            {
                Assert.Equal(0, form.TreePixels(GreenYellow));
                Assert.Equal(0, form.TreePixels(Pink));

                //头表第5行 I5
                form.ClickAt(57, 167);
                Assert.True(form.TreePixels(GreenYellow) > 0);

                //事务表第8行 T8
                form.ClickAt(100, 517);
                Assert.True(form.TreePixels(Pink) > 0);

                // A second click on the same row, and then on the same cell, turns each shading
                // off again.
                form.ClickAt(100, 517);
                form.ClickAt(57, 167);
                Assert.Equal(0, form.TreePixels(Pink));
                Assert.Equal(0, form.TreePixels(GreenYellow));
            }
        }

        [Fact]
        public void ConditionTreeButtonAndMinSupportCount_RebuildKeepsTheMode()
        {
            using (var form = new TestTreeShow())
            {
                using (var bitmap = form.PaintToBitmap())
                {
                    // This pixel is not white while the I4 row is present in the head table.
                    Assert.NotEqual(Color.White.ToArgb(), bitmap.GetPixel(5, 137).ToArgb());
                }
                Assert.True(form.TreePixels(LightBlue) > 0);

                form.ClickAt(1140, 52);
                Assert.Equal(0, form.TreePixels(LightBlue));

                // Changing the support count to 3 rebuilds the view; the condition-tree mode was
                // off before the change, so no light blue comes back until the button is clicked
                // again.
                form.Controls.OfType<NumericUpDown>().Single().Value = 3;
                using (var bitmap = form.PaintToBitmap())
                {
                    //I4 一行已被剪去
                    Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(5, 137).ToArgb());
                }
                Assert.Equal(0, form.TreePixels(LightBlue));

                form.ClickAt(1140, 52);
                Assert.True(form.TreePixels(LightBlue) > 0);
            }
        }
    }
}
