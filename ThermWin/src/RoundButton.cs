/*
 * A flat, borderless button drawn from a stretched background image that is swapped to show
 * normal, hover and pressed states.
 */
using System.Windows.Forms;
using System.Drawing;

namespace ThermWin
{
  public class RoundButton : Button
  {
    #region Constructor
    public RoundButton()
    {
      // Transparent back and flat-appearance colours stop the framework from painting its own
      // hover and press colours over the images.
      this.BackColor = Color.Transparent;
      this.BackgroundImage = ThermWin.Properties.Resources.button;
      this.BackgroundImageLayout = ImageLayout.Stretch;
      this.FlatAppearance.BorderSize = 0;
      this.FlatAppearance.MouseDownBackColor = Color.Transparent;
      this.FlatAppearance.MouseOverBackColor = Color.Transparent;
      this.FlatStyle = FlatStyle.Flat;
      this.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F,
        (System.Drawing.FontStyle.Bold), System.Drawing.GraphicsUnit.Point,
        ((byte)(0)));
      this.ForeColor = System.Drawing.Color.FromArgb(40, 42, 72);
    }
    #endregion

    #region Methodes
    /// <summary>
    /// Each handler swaps the image and invalidates so the new one is painted at once, then calls
    /// the base so Click and other mouse events still fire.
    /// </summary>
    protected override void OnMouseDown(MouseEventArgs mEvent)
    {
      this.BackgroundImage = ThermWin.Properties.Resources.button_mousedown;
      this.Invalidate();
      base.OnMouseDown(mEvent);
    }

    protected override void OnMouseLeave(System.EventArgs e)
    {
      // Leaving restores the normal image, including after a press.
      this.BackgroundImage = ThermWin.Properties.Resources.button;
      this.Invalidate();
      base.OnMouseLeave(e);
    }

    protected override void OnMouseEnter(System.EventArgs e)
    {
      this.BackgroundImage = ThermWin.Properties.Resources.button_mouseover;
      this.Invalidate();
      base.OnMouseEnter(e);
    }
    #endregion
  }
}
