/*
 * Shows a small borderless, always-on-top notification in the bottom-right corner of the screen
 * that fades in with a spinner while a song is being recognized. Another part of the program later
 * calls ToastUpdate with the artist, track and region. That call hides the spinner, shows the
 * results and switches timer1 from fading in to a delayed fade-out that ends in Close. While
 * results are shown, clicking pbItunes or pbAmazon opens a region-specific store search. Clicking
 * the toast body brings the parent form back and closes the toast.
 */
using System;
using System.Drawing;
using System.Web;
using System.Windows.Forms;
using Zenrator.Properties;

namespace Zenrator{
    /// <summary>
    /// Toast that pops and displays song data
    /// </summary>
    public class Toast : Form{
        /// <summary>
        /// True while timer1 is fading in; ToastUpdate sets it false, so later ticks run the
        /// wait-then-fade-out branch instead.
        /// </summary>
        private Boolean fade = true;
        /// <summary>
        /// Counts fade-out ticks so the toast stays fully shown for 200 ticks before opacity starts
        /// dropping; reset to 0 when the fade-out finishes.
        /// </summary>
        private int tick;
        private string track, artist;
        /// <summary>
        /// Size of the screen working area, read once in the constructor and used only to place the
        /// toast.
        /// </summary>
        private readonly int width, height;
        private readonly Form1 _parent;
        /// <summary>
        /// Helper used for label wrapping, stripping diacritics from search terms and advancing the
        /// spinner image.
        /// </summary>
        private readonly Functions fs = new Functions();
        /// <summary>
        /// Region code passed to ToastUpdate; null until then, which the switch statements treat as
        /// the default case.
        /// </summary>
        private string location;
        private Label lTrackResult;
        private Label lArtistResult;
        private PictureBox pbItunes;
        private PictureBox pbAmazon;
        private Timer timer2;
        private PictureBox pbSpinner;
        private PictureBox pbClose;
        private Timer timer1;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Toast constructor
        /// </summary>
        /// <param name="frm1">Parent form</param>
        public Toast(Form1 frm1){

            InitializeComponent();
            // Places the toast 10 pixels in from the bottom-right of the working area; for
            // example, a 1080-pixel-high area and a 100-pixel-high form give Top = 970.
            width = Screen.GetWorkingArea(this).Width;
            height = Screen.GetWorkingArea(this).Height;
            Top = height - (Height + 10);
            Left = width - (Width + 10);
            _parent = frm1;
            
            // Result labels stay hidden until ToastUpdate supplies text; until then only the
            // spinner is visible.
            lArtistResult.Visible = false;
            lTrackResult.Visible = false;
            // timer1 drives the fade-in from the designer's Opacity of 0, and timer2 animates the
            // spinner.
            timer1.Start();
            timer2.Start();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing){
            // Releases the timers held in components; the controls are disposed by base.Dispose.
            if (disposing && (components != null)){
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Fades the notification in or out. Stops and destroys after fade out.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e){

            if (fade){
                //fade in
                if (Opacity < 1){
                    // At 0.008 per tick, reaching full opacity from 0 takes about 125 ticks, after
                    // which the timer stops until ToastUpdate restarts it.
                    Opacity += 0.008;
                }else{
                    timer1.Stop();
                }
            }else{
                //fade out
                tick++;
                // Total lifetime after ToastUpdate is 200 waiting ticks plus about 125 fading
                // ticks before Close runs.
                if (tick > 200){
                    if (Opacity > 0){
                        Opacity -= 0.008;
                    }else{
                        timer1.Stop();
                        Opacity = 0;
                        tick = 0;
                        lArtistResult.Visible = false;
                        lTrackResult.Visible = false;
                        pbAmazon.Visible = false;
                        pbItunes.Visible = false;
                        // Runs only once opacity has reached 0; closing a modeless form also
                        // disposes it, so the toast is not reused.
                        Close();
                    }
                }   
            }
        }

        /// <summary>
        /// Searches for recognized song on iTunes
        /// </summary>
        private void PbItunesClick(object sender, EventArgs e){

            string artistItunes = null;
            string trackItunes = null;
            string url;

            // The literal "Not Found" is replaced by null, which HttpUtility.UrlEncode turns into
            // null and concatenation into an empty term, so only the found field is searched.
            if (artist != "Not Found"){
                artistItunes = artist;
            }

            if (track != "Not Found"){
                trackItunes = track;
            }

            // "GB" selects the UK link; "US", null and every other region fall to the same link as
            // "US".
            switch (location){
                case "GB":
                    url = "http://clkuk.tradedoubler.com/click?p=23708&a=YOUR_TRADEDOUBLER_AFFILIATE_ID&g=17377864&url=http://phobos.apple.com/WebObjects/MZSearch.woa/wa/com.apple.jingle.search.DirectAction/advancedSearchResults?artistTerm=" + HttpUtility.UrlEncode(artistItunes) + "&songTerm=" + HttpUtility.UrlEncode(trackItunes);
                    break;
                case "US":
                    url = "http://click.linksynergy.com/fs-bin/stat?id=YOUR_LINKSHARE_ID&offerid=146261&type=3&subid=0&tmpid=1826&RD_PARM1=http%3A%2F%2Fphobos.apple.com%2FWebObjects%2FMZSearch.woa%2Fwa%2FadvancedSearchResults%3FartistTerm%3D" + HttpUtility.UrlEncode(artistItunes) + "%2526songTerm%3D" + HttpUtility.UrlEncode(trackItunes);
                    break;
                default:
                    url = "http://click.linksynergy.com/fs-bin/stat?id=YOUR_LINKSHARE_ID&offerid=146261&type=3&subid=0&tmpid=1826&RD_PARM1=http%3A%2F%2Fphobos.apple.com%2FWebObjects%2FMZSearch.woa%2Fwa%2FadvancedSearchResults%3FartistTerm%3D" + HttpUtility.UrlEncode(artistItunes) + "%2526songTerm%3D" + HttpUtility.UrlEncode(trackItunes);
                    break;
                }
                // Hands the URL to the shell, which opens it with the default handler.
                System.Diagnostics.Process.Start(url);
        }

        /// <summary>
        /// Restores Form1 if minimized and closes toast
        /// </summary>
        private void ToastMouseClick(object sender, MouseEventArgs e){
            // Show and Normal undo a hidden or minimized parent; setting TopMost true then false
            // raises it in front of other windows without leaving it pinned on top.
            _parent.Show();
            _parent.WindowState = FormWindowState.Normal;
            _parent.TopMost = true;
            _parent.TopMost = false;
            Close();
        }

        /// <summary>
        /// Toast load handler
        /// </summary>
        private static void ToastLoad(object sender, EventArgs e){
        }

        /// <summary>
        /// Searches for recognized song on amazon
        /// </summary>
        private void PbAmazonClick(object sender, EventArgs e){

            string artistAmazon = null;
            string trackAmazon = null;
            string url;

            // Same "Not Found" to null substitution as the other store handler.
            if (artist != "Not Found"){
                artistAmazon = artist;
            }

            if (track != "Not Found"){
                trackAmazon = track;
            }

            switch (location){
                case "GB":
                    // Artist and track are each passed through fs.RemoveDiacritics and encoded
                    // separately, then joined with a space.
                    url = "http://www.amazon.co.uk/s?url=search-alias=digital-music&field-keywords=" + HttpUtility.UrlEncode(fs.RemoveDiacritics(artistAmazon)) + " " + HttpUtility.UrlEncode(fs.RemoveDiacritics(trackAmazon)) + "&x=0&y=0&tag=YOUR_AMAZON_UK_TAG&linkCode=ur2&camp=1634&creative=6738";
                    break;
                case "US":
                    url = "http://www.amazon.com/s?url=search-alias=digital-music&field-keywords=" + HttpUtility.UrlEncode(fs.RemoveDiacritics(artistAmazon)) + " " + HttpUtility.UrlEncode(fs.RemoveDiacritics(trackAmazon)) + "&x=0&y=0&tag=YOUR_AMAZON_US_TAG&linkCode=ur2&camp=1634&creative=6738";
                    break;
                default:
                    url = "http://www.amazon.com/s?url=search-alias=digital-music&field-keywords=" + HttpUtility.UrlEncode(fs.RemoveDiacritics(artistAmazon)) + " " + HttpUtility.UrlEncode(fs.RemoveDiacritics(trackAmazon)) + "&x=0&y=0&tag=YOUR_AMAZON_US_TAG&linkCode=ur2&camp=1634&creative=6738";
                    break;
                }
                System.Diagnostics.Process.Start(url);
        }

        /// <summary>
        /// Changes background color, makes pbAmazon interactable
        /// </summary>
        private void PbAmazonMouseHover(object sender, EventArgs e){
            // Hover shading and the hand cursor are undone by the matching MouseLeave handler.
            pbAmazon.BackColor = Color.LightGray;
            Cursor = Cursors.Hand;
        }

         /// <summary>
        /// Changes background color, makes pbItunes interactable
        /// </summary>
        private void PbItunesMouseHover(object sender, EventArgs e){
            pbItunes.BackColor = Color.LightGray;
            Cursor = Cursors.Hand;
        }

        /// <summary>
        /// Updates toast with results until toast is destroyed
        /// </summary>
        public void ToastUpdate(string artistUpdate, string trackUpdate, string locUpdate){
            // The stored location, artist and track are read later by the click handlers, so this
            // must run before those buttons are usable.
            pbSpinner.Visible = false;
            location = locUpdate;
            artist = artistUpdate;
            track = trackUpdate;
            // Wraps each result at 27 using the helper before it is shown.
            lArtistResult.Text = fs.GetWrappedText(artist, 27, true);
            lTrackResult.Text = fs.GetWrappedText(track, 27, true);
            lArtistResult.Visible = true;
            lTrackResult.Visible = true;
                                    
            // The store buttons appear unless both wrapped labels read exactly "Not Found".
            if ((lTrackResult.Text != "Not Found") || (lArtistResult.Text != "Not Found")){
                pbAmazon.Visible = true;
                pbItunes.Visible = true;
            }

            // Restarts timer1 in fade-out mode; if the fade-in had not finished, opacity stays
            // where it was during the 200-tick wait.
            fade = false;
            timer1.Start();
        }

        /// <summary>
        /// Changes background color, sets the cursor back to default
        /// </summary>
        private void PbAmazonMouseLeave(object sender, EventArgs e){
            pbAmazon.BackColor = Color.White;
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Changes background color, sets the cursor back to default
        /// </summary>
        private void PbItunesMouseLeave(object sender, EventArgs e){
            pbItunes.BackColor = Color.White;
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Updates spinner progress bar
        /// </summary>
        private void Timer2Tick(object sender, EventArgs e){
            // Each timer2 tick hands pbSpinner to the helper to show its next frame.
            fs.ImageUpdate(pbSpinner);
        }

        /// <summary>
        /// Hides the toast
        /// </summary>
        private void PbCloseClick(object sender, EventArgs e){
            // Hide only makes the form invisible; it is not closed here, so timer1 keeps running.
            Hide();
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent(){
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Toast));
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.pbSpinner = new System.Windows.Forms.PictureBox();
            this.lArtistResult = new System.Windows.Forms.Label();
            this.lTrackResult = new System.Windows.Forms.Label();
            this.pbItunes = new System.Windows.Forms.PictureBox();
            this.pbAmazon = new System.Windows.Forms.PictureBox();
            this.timer2 = new System.Windows.Forms.Timer(this.components);
            this.pbClose = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pbSpinner)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbItunes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbAmazon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbClose)).BeginInit();
            this.SuspendLayout();
            // 
            // timer1
            // 
            this.timer1.Interval = 1;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // pbSpinner
            // 
            this.pbSpinner.BackColor = System.Drawing.Color.White;
            this.pbSpinner.Image = global::Zenrator.Properties.Resources.progress1;
            this.pbSpinner.ImageLocation = "";
            this.pbSpinner.Location = new System.Drawing.Point(40, 45);
            this.pbSpinner.Name = "pbSpinner";
            this.pbSpinner.Size = new System.Drawing.Size(136, 31);
            this.pbSpinner.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pbSpinner.TabIndex = 8;
            this.pbSpinner.TabStop = false;
            // 
            // lArtistResult
            // 
            this.lArtistResult.AutoSize = true;
            this.lArtistResult.BackColor = System.Drawing.Color.White;
            this.lArtistResult.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lArtistResult.ForeColor = System.Drawing.Color.Gray;
            this.lArtistResult.Location = new System.Drawing.Point(12, 35);
            this.lArtistResult.Name = "lArtistResult";
            this.lArtistResult.Size = new System.Drawing.Size(63, 13);
            this.lArtistResult.TabIndex = 10;
            this.lArtistResult.Text = "Artist Result";
            this.lArtistResult.UseMnemonic = false;
            // 
            // lTrackResult
            // 
            this.lTrackResult.AutoSize = true;
            this.lTrackResult.BackColor = System.Drawing.Color.White;
            this.lTrackResult.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lTrackResult.ForeColor = System.Drawing.Color.Gray;
            this.lTrackResult.Location = new System.Drawing.Point(12, 63);
            this.lTrackResult.Name = "lTrackResult";
            this.lTrackResult.Size = new System.Drawing.Size(68, 13);
            this.lTrackResult.TabIndex = 11;
            this.lTrackResult.Text = "Track Result";
            this.lTrackResult.UseMnemonic = false;
            // 
            // pbItunes
            // 
            this.pbItunes.BackColor = System.Drawing.Color.Transparent;
            this.pbItunes.Image = global::Zenrator.Properties.Resources.itunes;
            this.pbItunes.Location = new System.Drawing.Point(187, 67);
            this.pbItunes.Name = "pbItunes";
            this.pbItunes.Size = new System.Drawing.Size(21, 21);
            this.pbItunes.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pbItunes.TabIndex = 12;
            this.pbItunes.TabStop = false;
            this.pbItunes.Visible = false;
            this.pbItunes.Click += new System.EventHandler(this.PbItunesClick);
            this.pbItunes.MouseHover += new System.EventHandler(this.PbItunesMouseHover);
            this.pbItunes.MouseLeave += new System.EventHandler(this.PbItunesMouseLeave);
            // 
            // pbAmazon
            // 
            this.pbAmazon.BackColor = System.Drawing.Color.Transparent;
            this.pbAmazon.Image = global::Zenrator.Properties.Resources.amazon;
            this.pbAmazon.Location = new System.Drawing.Point(187, 34);
            this.pbAmazon.Name = "pbAmazon";
            this.pbAmazon.Size = new System.Drawing.Size(21, 21);
            this.pbAmazon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pbAmazon.TabIndex = 13;
            this.pbAmazon.TabStop = false;
            this.pbAmazon.Visible = false;
            this.pbAmazon.Click += new System.EventHandler(this.PbAmazonClick);
            this.pbAmazon.MouseHover += new System.EventHandler(this.PbAmazonMouseHover);
            this.pbAmazon.MouseLeave += new System.EventHandler(this.PbAmazonMouseLeave);
            // 
            // timer2
            // 
            this.timer2.Tick += new System.EventHandler(this.Timer2Tick);
            // 
            // pbClose
            // 
            this.pbClose.Image = global::Zenrator.Properties.Resources.toast_close;
            this.pbClose.Location = new System.Drawing.Point(202, 6);
            this.pbClose.Name = "pbClose";
            this.pbClose.Size = new System.Drawing.Size(12, 12);
            this.pbClose.TabIndex = 14;
            this.pbClose.TabStop = false;
            this.pbClose.Click += new System.EventHandler(this.PbCloseClick);
            // 
            // Toast
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Orange;
            this.BackgroundImage = global::Zenrator.Properties.Resources.toast;
            this.ClientSize = new System.Drawing.Size(220, 100);
            this.ControlBox = false;
            this.Controls.Add(this.pbClose);
            this.Controls.Add(this.pbAmazon);
            this.Controls.Add(this.pbItunes);
            this.Controls.Add(this.lTrackResult);
            this.Controls.Add(this.lArtistResult);
            this.Controls.Add(this.pbSpinner);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Toast";
            this.Opacity = 0D;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Zenrator";
            this.TopMost = true;
            this.TransparencyKey = System.Drawing.Color.Orange;
            this.Load += new System.EventHandler(ToastLoad);
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.ToastMouseClick);
            ((System.ComponentModel.ISupportInitialize)(this.pbSpinner)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbItunes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbAmazon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbClose)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
