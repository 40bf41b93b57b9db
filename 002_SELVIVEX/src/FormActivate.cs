/*
 * Reads the saved activation state on open to decide whether the key step is available. The
 * request and activate buttons then move that state forward through Globals.Activation. Both
 * buttons check their input, show a wait cursor and report every failure in lbl_Status while the
 * dialog stays open, so the user can retry; only a verified key closes it with OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SELVIVEX.Classes;

namespace SELVIVEX
{
    /// <summary>
    /// Activation of the program in two steps. First the user's name and password go to the online
    /// service (Api.RequestApiKey, with this computer's disk hash); the request is kept by
    /// Activation. Then the API key that the service gives the user is checked with a request
    /// signed by it, and only then kept as the activation. The dialog returns OK only when
    /// Activation.Status is ActivatedOk.
    /// </summary>
    public class FormActivate : Form
    {
        /// <summary>
        /// Action of the online service that answers OK to a request signed with a valid API key.
        /// </summary>
        public const string CheckAction = "CheckApiKey";

        private IContainer components = null;
        private Label lbl_Info;
        private Label lbl_Username;
        private TextBox txt_Username;
        private GroupBox gb_Request;
        private Label lbl_Password;
        private TextBox txt_Password;
        private Button btn_Request;
        private GroupBox gb_Activate;
        private Label lbl_ApiKey;
        private TextBox txt_ApiKey;
        private Button btn_Activate;
        private Label lbl_Status;
        private Button btn_Cancel;

        public FormActivate()
        {
            InitializeComponent();

            // Starts as NotActivated so that, if reading the status throws, the key group below
            // stays disabled and only the request step is open.
            Activation.ActivationStatus status = Activation.ActivationStatus.NotActivated;
            try
            {
                status = Globals.Activation.Status;
            }
            catch (Exception ex)
            {
                lbl_Status.Text = "Stanja aktivacije ni mogoče prebrati: " + ex.Message;
            }
            // Data is null-checked here. A stored user name is prefilled so the second step does
            // not need it typed again.
            if (Globals.Activation.Data != null)
            {
                txt_Username.Text = Globals.Activation.Data.Username;
            }
            // The key can be entered only after a request has been sent.
            gb_Activate.Enabled = status == Activation.ActivationStatus.RequestSent;
            if (status == Activation.ActivationStatus.RequestSent)
            {
                lbl_Status.Text = "Zahteva je že poslana. Vpišite ključ API, ki ste ga prejeli.";
            }
        }

        private void btn_Request_Click(object sender, EventArgs e)
        {
            string username = txt_Username.Text.Trim();
            // The password is not trimmed, unlike the name, so any spaces in it are sent as typed.
            if (username.Length == 0 || txt_Password.Text.Length == 0)
            {
                lbl_Status.Text = "Vpišite uporabniško ime in geslo.";
                return;
            }

            Cursor = Cursors.WaitCursor;
            try
            {
                // No key exists yet at this step, so the client is built with an empty one.
                Api api = new Api(username, "");
                api.RequestApiKey(txt_Password.Text, ActivationData.DiskHash());
                // Reached only if RequestApiKey did not throw; the stored data then holds just the
                // user name, with no key.
                Globals.Activation.Set(new ActivationData(username));
                Globals.Activation.Save();
            }
            catch (ApiErrorException ex)
            {
                lbl_Status.Text = "Strežnik je zavrnil zahtevo: " + ex.Message;
                return;
            }
            catch (Exception ex)
            {
                lbl_Status.Text = "Napaka pri pošiljanju zahteve: " + ex.Message;
                return;
            }
            finally
            {
                // Runs on every exit from the try, including the early returns in the catches, so
                // the cursor never stays busy.
                Cursor = Cursors.Default;
            }

            // The password is cleared once the request is accepted; ActivationData is built from
            // the name alone, so the password is not stored.
            txt_Password.Text = "";
            gb_Activate.Enabled = true;
            lbl_Status.Text = "Zahteva je poslana. Vpišite ključ API, ki ste ga prejeli.";
        }

        private void btn_Activate_Click(object sender, EventArgs e)
        {
            string username = txt_Username.Text.Trim();
            string apiKey = txt_ApiKey.Text.Trim();
            if (username.Length == 0 || apiKey.Length == 0)
            {
                lbl_Status.Text = "Vpišite uporabniško ime in ključ API.";
                return;
            }

            Cursor = Cursors.WaitCursor;
            try
            {
                // The service refuses a request whose signature was not made with the user's key.
                new Api(username, apiKey).Request(CheckAction);
                // Set runs before the status check, so Status reflects the new key; Save comes
                // only after the check passes, so a key that fails it is not written to storage.
                Globals.Activation.Set(new ActivationData(ActivationData.DataType.Activation, username, apiKey));
                if (Globals.Activation.Status != Activation.ActivationStatus.ActivatedOk)
                {
                    lbl_Status.Text = "Aktivacija ni uspela.";
                    return;
                }
                Globals.Activation.Save();
            }
            catch (ApiErrorException ex)
            {
                lbl_Status.Text = "Strežnik je zavrnil ključ: " + ex.Message;
                return;
            }
            catch (Exception ex)
            {
                lbl_Status.Text = "Napaka pri aktivaciji: " + ex.Message;
                return;
            }
            finally
            {
                // Also runs when the failed status check returns from inside the try.
                Cursor = Cursors.Default;
            }

            // Reached only after Save, so the OK result tells the caller that activation
            // succeeded.
            MessageBox.Show("Program je aktiviran.", "Aktivacija", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void btn_Cancel_Click(object sender, EventArgs e)
        {
            // btn_Cancel also has DialogResult Cancel and is the form's CancelButton, so Esc
            // closes the dialog the same way.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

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
            this.lbl_Info = new Label();
            this.lbl_Username = new Label();
            this.txt_Username = new TextBox();
            this.gb_Request = new GroupBox();
            this.lbl_Password = new Label();
            this.txt_Password = new TextBox();
            this.btn_Request = new Button();
            this.gb_Activate = new GroupBox();
            this.lbl_ApiKey = new Label();
            this.txt_ApiKey = new TextBox();
            this.btn_Activate = new Button();
            this.lbl_Status = new Label();
            this.btn_Cancel = new Button();
            this.gb_Request.SuspendLayout();
            this.gb_Activate.SuspendLayout();
            this.SuspendLayout();
            // 
            // lbl_Info
            // 
            this.lbl_Info.Location = new Point(8, 8);
            this.lbl_Info.Name = "lbl_Info";
            this.lbl_Info.Size = new Size(384, 32);
            this.lbl_Info.Text = "Program še ni aktiviran. Najprej pošljite zahtevo za ključ API, nato vpišite prejeti ključ.";
            // 
            // lbl_Username
            // 
            this.lbl_Username.AutoSize = true;
            this.lbl_Username.Location = new Point(8, 52);
            this.lbl_Username.Name = "lbl_Username";
            this.lbl_Username.Text = "Uporabniško ime:";
            // 
            // txt_Username
            // 
            this.txt_Username.Location = new Point(112, 48);
            this.txt_Username.Name = "txt_Username";
            this.txt_Username.Size = new Size(200, 20);
            this.txt_Username.TabIndex = 0;
            // 
            // gb_Request
            // 
            this.gb_Request.Controls.Add(this.lbl_Password);
            this.gb_Request.Controls.Add(this.txt_Password);
            this.gb_Request.Controls.Add(this.btn_Request);
            this.gb_Request.Location = new Point(8, 80);
            this.gb_Request.Name = "gb_Request";
            this.gb_Request.Size = new Size(384, 56);
            this.gb_Request.TabIndex = 1;
            this.gb_Request.TabStop = false;
            this.gb_Request.Text = "1. Zahteva za ključ API";
            // 
            // lbl_Password
            // 
            this.lbl_Password.AutoSize = true;
            this.lbl_Password.Location = new Point(8, 24);
            this.lbl_Password.Name = "lbl_Password";
            this.lbl_Password.Text = "Geslo:";
            // 
            // txt_Password
            // 
            this.txt_Password.Location = new Point(104, 20);
            this.txt_Password.Name = "txt_Password";
            this.txt_Password.PasswordChar = '*';
            this.txt_Password.Size = new Size(160, 20);
            this.txt_Password.TabIndex = 0;
            // 
            // btn_Request
            // 
            this.btn_Request.Location = new Point(272, 16);
            this.btn_Request.Name = "btn_Request";
            this.btn_Request.Size = new Size(104, 28);
            this.btn_Request.TabIndex = 1;
            this.btn_Request.Text = "Pošlji zahtevo";
            this.btn_Request.UseVisualStyleBackColor = true;
            this.btn_Request.Click += new EventHandler(this.btn_Request_Click);
            // 
            // gb_Activate
            // 
            this.gb_Activate.Controls.Add(this.lbl_ApiKey);
            this.gb_Activate.Controls.Add(this.txt_ApiKey);
            this.gb_Activate.Controls.Add(this.btn_Activate);
            this.gb_Activate.Location = new Point(8, 144);
            this.gb_Activate.Name = "gb_Activate";
            this.gb_Activate.Size = new Size(384, 56);
            this.gb_Activate.TabIndex = 2;
            this.gb_Activate.TabStop = false;
            this.gb_Activate.Text = "2. Aktivacija";
            // 
            // lbl_ApiKey
            // 
            this.lbl_ApiKey.AutoSize = true;
            this.lbl_ApiKey.Location = new Point(8, 24);
            this.lbl_ApiKey.Name = "lbl_ApiKey";
            this.lbl_ApiKey.Text = "Ključ API:";
            // 
            // txt_ApiKey
            // 
            this.txt_ApiKey.Location = new Point(104, 20);
            this.txt_ApiKey.Name = "txt_ApiKey";
            this.txt_ApiKey.Size = new Size(160, 20);
            this.txt_ApiKey.TabIndex = 0;
            // 
            // btn_Activate
            // 
            this.btn_Activate.Location = new Point(272, 16);
            this.btn_Activate.Name = "btn_Activate";
            this.btn_Activate.Size = new Size(104, 28);
            this.btn_Activate.TabIndex = 1;
            this.btn_Activate.Text = "Aktiviraj";
            this.btn_Activate.UseVisualStyleBackColor = true;
            this.btn_Activate.Click += new EventHandler(this.btn_Activate_Click);
            // 
            // lbl_Status
            // 
            this.lbl_Status.ForeColor = Color.DarkRed;
            this.lbl_Status.Location = new Point(8, 208);
            this.lbl_Status.Name = "lbl_Status";
            this.lbl_Status.Size = new Size(384, 40);
            // 
            // btn_Cancel
            // 
            this.btn_Cancel.DialogResult = DialogResult.Cancel;
            this.btn_Cancel.Location = new Point(312, 256);
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.Size = new Size(80, 32);
            this.btn_Cancel.TabIndex = 3;
            this.btn_Cancel.Text = "Prekliči";
            this.btn_Cancel.UseVisualStyleBackColor = true;
            this.btn_Cancel.Click += new EventHandler(this.btn_Cancel_Click);
            // 
            // FormActivate
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btn_Cancel;
            this.ClientSize = new Size(400, 296);
            this.Controls.Add(this.lbl_Info);
            this.Controls.Add(this.lbl_Username);
            this.Controls.Add(this.txt_Username);
            this.Controls.Add(this.gb_Request);
            this.Controls.Add(this.gb_Activate);
            this.Controls.Add(this.lbl_Status);
            this.Controls.Add(this.btn_Cancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormActivate";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Aktivacija programa";
            this.gb_Request.ResumeLayout(false);
            this.gb_Request.PerformLayout();
            this.gb_Activate.ResumeLayout(false);
            this.gb_Activate.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
