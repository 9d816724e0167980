/*
 * Shows one status message at a time in a coloured strip that slides down from the top of this
 * control, then slides back up after the timer's five seconds unless the mouse is over it.
 * Messages passed to ShowMessage before RunMessageQueue is called wait in a queue and are replayed
 * in order. After that, each message is marshalled to the UI thread and shown at once.
 * InnerShowMessage drops any message type switched off in the shared settings, then sets font,
 * icon, colours and sound, restarts the timer and slides the strip in. The stop-showing box writes
 * back the same settings that InnerShowMessage reads.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Media;
using System.Threading;

using FTM.Shared;
using FTM.Shared.Controls;
using FTM.Data;
using Settings = FTM.Shared.Settings;

namespace FTM.UI.Common
{
    [ToolboxItem(false)]
    public class StatusMessagePanel : UserControl
    {
        #region Private Members

        /// <summary>
        /// Last message shown; the click and stop-showing handlers read its Control and StatusType.
        /// </summary>
        FtmStatusMessage _message;
        /// <summary>
        /// Set by the mouse-enter handler to stop a slide-up in progress; HideMessage also uses it
        /// to decide whether the control stays visible.
        /// </summary>
        bool _cancelMoveUp = false;
        private Font _wideScreenFont;
        private Font _thinScreenFont;
        /// <summary>
        /// Replaced in the constructor by the height that comes from the resources; it is the
        /// distance the strip is hidden above its final position.
        /// </summary>
        int _height = 24;
        /// <summary>
        /// Chosen per message type in InnerShowMessage and read by panel_Paint.
        /// </summary>
        Color _borderColor = Color.Black;
        /// <summary>
        /// Also serves as the lock object that ties the queue to _messageQueueRunning.
        /// </summary>
        readonly Queue<FtmStatusMessage> _messageQueue = new Queue<FtmStatusMessage>();
        bool _messageQueueRunning;

        private IContainer components;
        private Label lblMessage;
        private PictureBox picMessageIcon;
        private System.Windows.Forms.Timer _timer;
        private Panel panel;
        private Button btnClose;
        private CheckBox chkStopShowing;
        private ContextMenuStrip contextMenu;
        private ToolStripMenuItem menuDisplayHelp;
        private ToolStripMenuItem menuGoToError;
        private ToolStripMenuItem menuCloseMessage;
        private ToolStripMenuItem menuStopShowingMessage;

        #endregion
        #region Public Members

        public StatusMessagePanel()
        {
            InitializeComponent();
            // Read after InitializeComponent so that the height applied from the resources is
            // used.
            _height = Height;
            btnClose.BackgroundImage = GlobalResources.Close_X_small;

            _wideScreenFont = new Font(lblMessage.Font.FontFamily, 10);
            _thinScreenFont = new Font(lblMessage.Font.FontFamily, 8);
        }
        #endregion
        #region Controls Events

        public void ShowMessage(FtmStatusMessage message)
        {
            // Messages raised while the main window is still starting wait for RunMessageQueue.
            lock (_messageQueue)
            {
                // Checking the flag and enqueuing under the same lock as RunMessageQueue means a
                // message is either queued before the swap and replayed, or shown directly
                // afterwards, never lost between the two.
                if (!_messageQueueRunning)
                {
                    _messageQueue.Enqueue(message);
                    return;
                }
            }

            if (InvokeRequired)
            {
                // BeginInvoke queues the call on the UI thread without waiting for the message to
                // be displayed.
                BeginInvoke(new ShowMessageDelegate(InnerShowMessage), new object[] { message });
            }
            else
            {
                InnerShowMessage(message);
            }
        }

        private void InnerShowMessage(FtmStatusMessage message)
        {
            _message = message;

            // No hay nada que mostrar
            if ((_message.StatusType == FtmStatusType.Message
                && Settings.Default.DisplayImprobableDataWarnings == false)
                || (_message.StatusType == FtmStatusType.Warning
                && Settings.Default.DisplayNonCriticalWarnings == false)
                || (_message.StatusType == FtmStatusType.Information
                && Settings.Default.DisplayInformationalStatus == false))
            {
                // Hides any message still on screen as well, because the new message replaced it
                // in _message.
                Visible = false;
                return;
            }

            // Reset check error
            chkStopShowing.Checked = false;

            // Mostramos el texto
            lblMessage.Text = _message.Message;

            // Tamaño de la letra
            Form mainForm = FindForm();
            if (mainForm != null)
            {
                // For example, a 900-pixel-wide form gets the 8-point font and a 1200-pixel-wide
                // one the 10-point font; the font is only reassigned when it changes.
                if (mainForm.Width < 1000 && lblMessage.Font != _thinScreenFont)
                {
                    lblMessage.Font = _thinScreenFont;
                }
                else if (mainForm.Width >= 1000 && lblMessage.Font != _wideScreenFont)
                {
                    lblMessage.Font = _wideScreenFont;
                }

                // Icono
                switch (_message.StatusType)
                {
                    // Mensaje y Warning
                    case FtmStatusType.Message:
                    // Message and Warning share the warning look; Error is the only type that
                    // plays no sound.
                    case FtmStatusType.Warning:
                        picMessageIcon.BackgroundImage = GlobalResources.warning;
                        panel.BackColor = Color.FromArgb(255, 192, 128);
                        _borderColor = Color.FromArgb(224, 128, 0);
                        lblMessage.ForeColor = Color.Black;
                        // Any exception from playing the system sound is swallowed so that the
                        // message is still shown.
                        try
                        {
                            SystemSounds.Asterisk.Play();
                        }
                        catch (Exception) { }
                        break;
                    // Critical
                    case FtmStatusType.Error:
                        picMessageIcon.BackgroundImage = GlobalResources.critical;
                        panel.BackColor = Color.FromArgb(255, 192, 192);
                        _borderColor = Color.FromArgb(192, 0, 0);
                        lblMessage.ForeColor = Color.Black;
                        break;
                    // By Default
                    default:
                        picMessageIcon.BackgroundImage = GlobalResources.InfoIcon;
                        panel.BackColor = Color.FromArgb(255, 255, 192);
                        _borderColor = Color.FromArgb(160, 128, 0);
                        lblMessage.ForeColor = Color.Black;
                        try
                        {
                            SystemSounds.Asterisk.Play();
                        }
                        catch (Exception) { }
                        break;
                }

                BringToFront();
                // Stop then Start restarts the five-second countdown for each new message, even if
                // one is already on screen.
                _timer.Stop();
                _timer.Start();

                // Slide in
                if (Visible == false)
                {
                    // The strip starts one height above its place and moves down 2 pixels every 20
                    // ms. With a height of 24, that is 12 steps, or about a quarter of a second.
                    panel.Top = -_height;
                    Visible = true;
                    MoveDown(0, 2, 20);
                }
            }
        }

        /// <summary>
        /// Called once the main window has started: shows the messages that waited and every later one at once.
        /// </summary>
        public void RunMessageQueue()
        {
            FtmStatusMessage[] waiting;
            lock (_messageQueue)
            {
                // Once this flag is set, ShowMessage skips the queue. The waiting messages are
                // therefore copied out and cleared before being replayed outside the lock.
                _messageQueueRunning = true;
                waiting = _messageQueue.ToArray();
                _messageQueue.Clear();
            }

            foreach (FtmStatusMessage message in waiting)
            {
                ShowMessage(message);
            }
        }

        public void HideMessage()
        {
            MoveUp(-_height, 2, 20);
            // If a mouse-enter set _cancelMoveUp during the slide, the control stays visible;
            // otherwise it is hidden after the slide.
            Visible = _cancelMoveUp;
        }

        #endregion

        #region Event Handling

        /// <summary>
        /// Slide this control down from the top of the parent window.
        /// </summary>
        private void MoveDown( int posfinal, int stepY, int time )
        {
            // Runs on the UI thread. Sleep blocks between steps, and Update repaints each step.
            // The loop also stops if setting Top had no effect.
            while( panel.Top < posfinal )
            {
                int oldTop = panel.Top;
                panel.Top += stepY;
                if( oldTop == panel.Top )
                    break;

                Thread.Sleep( time );
                Update( );
            }
            
            // Snaps an overshoot smaller than one step. For example, starting at -25 with step 2,
            // the loop ends at 1, and 1 − 0 < 2 puts Top back to 0.
            if( ( panel.Top - posfinal ) < stepY && panel.Top - posfinal > 0 )
                panel.Top = posfinal;

            Refresh( );
        }

        private void MoveUp( int posfinal, int stepY, int time )
        {
            // Cleared first so that only a mouse-enter during this slide can stop it.
            _cancelMoveUp = false;
            while( panel.Top > posfinal&& !_cancelMoveUp )
            {
                int oldTop = panel.Top;
                panel.Top -= stepY;
                if( oldTop == panel.Top )
                    break;

                Thread.Sleep( time );
                Update( );
            }
            
            // For example, sliding to -24 from 1 ends at -25, and -24 − (-25) = 1 < 2 snaps Top to
            // -24. A cancelled slide keeps its position.
            if( !_cancelMoveUp && posfinal - panel.Top < stepY )
                panel.Top = posfinal;

            Refresh( );
        }

        #region Timer

        private void _timer_Tick( object sender, EventArgs e )
        {
            HideMessage( );
        }
        #endregion
        #region Mouse Events

        #region General

        private void linkGoToControl_LinkClicked( object sender, LinkLabelLinkClickedEventArgs e )
        {
            if( _message != null && _message.Control != null )
            {
                HideMessage( );
                _message.Control.Focus( );
            }
        }

        private void StatusMessagePanel_Load( object sender, EventArgs e )
        {
            // Clicks on the control, strip, icon and text all focus the control attached to the
            // message.
            Click += new EventHandler( GoToError_Click );
            panel.Click += new EventHandler( GoToError_Click );
            picMessageIcon.Click += new EventHandler( GoToError_Click );
            lblMessage.Click += new EventHandler( GoToError_Click );

            MouseEnter += new EventHandler( ctl_MouseEnter );
            MouseLeave += new EventHandler( ctl_MouseLeave );
            panel.MouseEnter += new EventHandler( ctl_MouseEnter );
            panel.MouseLeave += new EventHandler( ctl_MouseLeave );
            // Every child of the strip gets the hover handlers so that moving over the text, icon,
            // box or button keeps the message open.
            if( panel.Controls.Count > 0 )
            {
                foreach( Control c in panel.Controls )
                {
                    c.MouseEnter += new EventHandler( ctl_MouseEnter );
                    c.MouseLeave += new EventHandler( ctl_MouseLeave );
                }
            }
        }

        private void ctl_MouseLeave( object sender, EventArgs e )
        {
            // Restarts the full countdown, so the message hides five seconds after the mouse
            // leaves.
            _timer.Start( );
        }

        /// <summary>
        /// Hovering pauses the countdown, cancels a slide-up and slides the strip back down to 0.
        /// </summary>
        private void ctl_MouseEnter( object sender, EventArgs e )
        {
            _timer.Stop( );
            _cancelMoveUp = true;
            Visible = true;
            MoveDown( 0, 2, 20 );
        }
        #endregion

        #region GoToErrorPosition

        private void GoToError_Click( object sender, EventArgs e )
        {
            if( _message.Control != null )
            {
                _message.Control.Focus( );
            }
        }

        #endregion

        #region panel panint -> Borders

        private void panel_Paint( object sender, PaintEventArgs e )
        {
            // The horizontal lines run one pixel past both sides. The vertical lines at x = -1 and
            // x = Width + 1 fall outside the strip's area, so only the top row and the bottom row
            // (Height − 1) show.
            int x0 = -1;
            int y0 = 0;
            int x1 = panel.Width + 1;
            int y1 = panel.Height - 1;

            Pen borderPen = new Pen( _borderColor );
            e.Graphics.DrawLine( borderPen, x0, y0, x1, y0 );
            e.Graphics.DrawLine( borderPen, x1, y0, x1, y1 );
            e.Graphics.DrawLine( borderPen, x0, y0, x0, y1 );
            e.Graphics.DrawLine( borderPen, x0, y1, x1, y1 );
            borderPen.Dispose( );


        }
        #endregion

        #region Close button
        private void btnClose_Click( object sender, EventArgs e )
        {
            // Hides at once, with no slide.
            Visible = false;
        }
        #endregion

        #region menuAction
        private void contextMenu_Opening( object sender, CancelEventArgs e )
        {
            // The countdown is paused while the context menu is open and restarted when it closes.
            _timer.Stop( );
        }

        private void contextMenu_Closed( object sender, ToolStripDropDownClosedEventArgs e )
        {
            _timer.Start( );
        }

        #endregion
        #region chkStopShowing
        /// <summary>
        /// Checked means stop showing, so the setting for the current message's type becomes false,
        /// and InnerShowMessage then hides later messages of that type. Error messages have no
        /// setting, and the box is reset each time a message is shown.
        /// </summary>
        private void chkStopShowing_Click( object sender, EventArgs e )
        {
            if( _message != null )
            {
                if( _message.StatusType == FtmStatusType.Message )
                {
                    Settings.Default.DisplayImprobableDataWarnings = !chkStopShowing.Checked;
                }
                else if( _message.StatusType == FtmStatusType.Warning )
                {
                    Settings.Default.DisplayNonCriticalWarnings = !chkStopShowing.Checked;
                }
                else if( _message.StatusType == FtmStatusType.Information )
                {
                    Settings.Default.DisplayInformationalStatus = !chkStopShowing.Checked;
                }
            }
        }
        #endregion

        #endregion
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(StatusMessagePanel));
            this.lblMessage = new Label();
            this.picMessageIcon = new PictureBox();
            this._timer = new System.Windows.Forms.Timer(this.components);
            this.panel = new Panel();
            this.chkStopShowing = new CheckBox();
            this.btnClose = new Button();
            this.contextMenu = new ContextMenuStrip(this.components);
            this.menuDisplayHelp = new ToolStripMenuItem();
            this.menuGoToError = new ToolStripMenuItem();
            this.menuCloseMessage = new ToolStripMenuItem();
            this.menuStopShowingMessage = new ToolStripMenuItem();
            ((ISupportInitialize)(this.picMessageIcon)).BeginInit();
            this.panel.SuspendLayout();
            this.contextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblMessage
            // 
            resources.ApplyResources(this.lblMessage, "lblMessage");
            this.lblMessage.AutoEllipsis = true;
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.UseMnemonic = false;
            // 
            // picMessageIcon
            // 
            resources.ApplyResources(this.picMessageIcon, "picMessageIcon");
            this.picMessageIcon.Name = "picMessageIcon";
            this.picMessageIcon.TabStop = false;
            // 
            // _timer
            // 
            this._timer.Interval = 5000;
            this._timer.Tick += new EventHandler(this._timer_Tick);
            // 
            // panel
            // 
            resources.ApplyResources(this.panel, "panel");
            this.panel.Controls.Add(this.chkStopShowing);
            this.panel.Controls.Add(this.btnClose);
            this.panel.Controls.Add(this.picMessageIcon);
            this.panel.Controls.Add(this.lblMessage);
            this.panel.Name = "panel";
            this.panel.Paint += new PaintEventHandler(this.panel_Paint);
            // 
            // chkStopShowing
            // 
            resources.ApplyResources(this.chkStopShowing, "chkStopShowing");
            this.chkStopShowing.ForeColor = Color.Black;
            this.chkStopShowing.Name = "chkStopShowing";
            this.chkStopShowing.UseVisualStyleBackColor = true;
            this.chkStopShowing.Click += new EventHandler(this.chkStopShowing_Click);
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.Name = "btnClose";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new EventHandler(this.btnClose_Click);
            // 
            // contextMenu
            // 
            resources.ApplyResources(this.contextMenu, "contextMenu");
            this.contextMenu.Items.AddRange(new ToolStripItem[] {
                this.menuDisplayHelp,
                this.menuGoToError,
                this.menuCloseMessage,
                this.menuStopShowingMessage});
            this.contextMenu.Name = "contextMenu";
            this.contextMenu.ShowImageMargin = false;
            this.contextMenu.ShowItemToolTips = false;
            this.contextMenu.Closed += new ToolStripDropDownClosedEventHandler(this.contextMenu_Closed);
            this.contextMenu.Opening += new CancelEventHandler(this.contextMenu_Opening);
            // 
            // menuDisplayHelp
            // 
            resources.ApplyResources(this.menuDisplayHelp, "menuDisplayHelp");
            this.menuDisplayHelp.Name = "menuDisplayHelp";
            // 
            // menuGoToError
            // 
            resources.ApplyResources(this.menuGoToError, "menuGoToError");
            this.menuGoToError.Name = "menuGoToError";
            // 
            // menuCloseMessage
            // 
            resources.ApplyResources(this.menuCloseMessage, "menuCloseMessage");
            this.menuCloseMessage.Name = "menuCloseMessage";
            // 
            // menuStopShowingMessage
            // 
            resources.ApplyResources(this.menuStopShowingMessage, "menuStopShowingMessage");
            this.menuStopShowingMessage.Name = "menuStopShowingMessage";
            // 
            // StatusMessagePanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.BackColor = Color.Transparent;
            this.Controls.Add(this.panel);
            this.Name = "StatusMessagePanel";
            this.Load += new EventHandler(this.StatusMessagePanel_Load);
            ((ISupportInitialize)(this.picMessageIcon)).EndInit();
            this.panel.ResumeLayout(false);
            this.panel.PerformLayout();
            this.contextMenu.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #region Declarations

        /// <summary>
        /// Signature ShowMessage uses to pass InnerShowMessage to BeginInvoke.
        /// </summary>
        private delegate void ShowMessageDelegate( FtmStatusMessage message );
        #endregion
    }

}
