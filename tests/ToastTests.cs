using System.Windows.Forms;
using Xunit;

namespace Zenrator.Tests
{
    public class ToastTests
    {
        [Fact]
        public void ResultIsWrappedWithStoreIconsAndTheCloseIconHidesUntilTheFadeOutCloses()
        {
            var toast = new Toast(new Form1());
            toast.Show();
            toast.ToastUpdate("The Very Long Artist Name Of Them All", "Track", "GB");

            // Wrapping breaks at a space before the width is exceeded.
            Assert.Equal("The Very Long Artist Name\nOf Them All", Ui.Get<Label>(toast, "lArtistResult").Text);
            Assert.Equal("Track", Ui.Get<Label>(toast, "lTrackResult").Text);
            Assert.True(Ui.Get<PictureBox>(toast, "pbAmazon").Visible);
            Assert.True(Ui.Get<PictureBox>(toast, "pbItunes").Visible);
            // Closing hides the toast at once; disposal follows only after the fade-out, hence the
            // pump.
            Ui.Call(Ui.Get<PictureBox>(toast, "pbClose"), "OnClick", System.EventArgs.Empty);
            Assert.False(toast.Visible);
            Assert.False(toast.IsDisposed);
            Assert.True(Ui.PumpUntil(() => toast.IsDisposed));
        }

        [Fact]
        public void NothingFoundHidesTheStoreIconsAndAClickRestoresForm1AndClosesTheToast()
        {
            var form1 = new Form1 { WindowState = FormWindowState.Minimized };
            var toast = new Toast(form1);
            toast.Show();
            // A "Not Found" result hides both store icons.
            toast.ToastUpdate("Not Found", "Not Found", "US");

            Assert.False(Ui.Get<PictureBox>(toast, "pbAmazon").Visible);
            Assert.False(Ui.Get<PictureBox>(toast, "pbItunes").Visible);
            // A click restores the minimized owner to Normal and disposes the toast immediately.
            Ui.Call(toast, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, 10, 10, 0));
            Assert.True(form1.Visible);
            Assert.Equal(FormWindowState.Normal, form1.WindowState);
            Assert.True(toast.IsDisposed);
            form1.Close();
        }
    }
}
