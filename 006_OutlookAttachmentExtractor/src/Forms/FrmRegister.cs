/*
 * Runs a three-page registration wizard inside gbMain: a start page with the upgrade choice, a key
 * entry page and a status page, with activePage recording which page is visible. Next on the key
 * page writes the entered key to a file in the app data directory, has the LManager2 instance
 * parse that directory and shows the outcome. Next on the status page closes the form, and Back
 * returns to the start page from either later page.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using OutlookAttachmentExtractor;
using OutlookAttachmentExtractor.UserControls;
using OAEShared;
using AutoTextMaster.UserControls;
using Decryption;
using Decryption.Version2;

namespace OutlookAttachmentExtractor.Forms
{
    public partial class frmRegister : Form
    {
        #region private fields

        private IRegisterStartPageView startPage; //ucRegisterStartPageView
        private IRegisterKeyPageView keyPage; // ucRegisterKeyPageView
        private IRegisterStatusPageView statusPage; // ucRegisterStatusPageView

        private enum ActivePage
        {
            StartPage, KeyPage, StatusPage
        }
        /// <summary>
        /// Starts as StartPage, the enum's default value, which matches the page shown first.
        /// </summary>
        private ActivePage activePage;

        #endregion

        #region c'tor

        /// <summary>
        /// Konstruktor
        /// </summary>
        public frmRegister()
        {
            InitializeComponent();

            // Schriftart setzen (wg. Windows XP - FormsFont)
            this.Font = new Font(SystemFonts.MessageBoxFont, FontStyle.Regular);
        }

        #endregion

        /// <summary>
        /// The pages are built when the form is first shown. All three stay in gbMain and only
        /// their visibility switches, so btnNext_Click and btnBack_Click need this handler to have
        /// run.
        /// </summary>
        private void frmRegister_Shown(object sender, EventArgs e)
        {
            this.Font = new Font(SystemFonts.MessageBoxFont, FontStyle.Regular);

            this.startPage = new ucRegisterStartPageView();
            (this.startPage as ucRegisterStartPageView).Dock = DockStyle.Fill;
            this.gbMain.Controls.Add(this.startPage as ucRegisterStartPageView);

            this.startPage.SetUpgradableStatus(((LManager2)App.Instance.LManager).Upgradable);
            (this.startPage as ucRegisterStartPageView).Focus();

            this.keyPage = new ucRegisterKeyPageView();
            (this.keyPage as ucRegisterKeyPageView).Dock = DockStyle.Fill;
            (this.keyPage as ucRegisterKeyPageView).Visible = false;
            this.gbMain.Controls.Add(this.keyPage as ucRegisterKeyPageView);

            this.statusPage = new ucRegisterStatusPageView();
            (this.statusPage as ucRegisterStatusPageView).Dock = DockStyle.Fill;
            (this.statusPage as ucRegisterStatusPageView).Visible = false;
            this.gbMain.Controls.Add(this.statusPage as ucRegisterStatusPageView);
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            if (activePage == ActivePage.StartPage)
            {
                (this.startPage as ucRegisterStartPageView).Visible = false;
                (this.keyPage as ucRegisterKeyPageView).Visible = true;
                (this.statusPage as ucRegisterStatusPageView).Visible = false;

                this.btnBack.Visible = true;

                this.activePage = ActivePage.KeyPage;
                return;
            }

            if (activePage == ActivePage.KeyPage)
            {
                String key = this.keyPage.GetKey();
                // A blank key keeps the wizard on the key page.
                if (String.IsNullOrWhiteSpace(key) == true) return;

                ucRegisterStatusPageView.RegisterStatus status = ucRegisterStatusPageView.RegisterStatus.Failed;

                String directory = AppData.GetAppDataDirectory();
                // Creates the app data directory if it is missing, because the key file is written
                // into it.
                Directory.CreateDirectory(directory);

                String fileName = "";
                // The upgrade choice made on the start page decides which file name the key is
                // saved under.
                if (startPage.GetUpgradeSelected() == true) fileName = Path.Combine(directory, Decryption.LManager.GetUpgradeFileName());
                else fileName = Path.Combine(directory, Decryption.LManager.GetFileName());

                // Overwrites any earlier file of that name. The parse call that follows reads the
                // key back from the directory.
                File.WriteAllText(fileName, key);

                ((LManager2)App.Instance.LManager).ParseFileContent(directory);

                // Status stays Failed unless the parsed key is valid, which gives Success. It
                // becomes Upgradable when the key is invalid, the upgrade was not chosen and the
                // manager reports Upgradable.
                if (((LManager2)App.Instance.LManager).Valid)
                {
                    status = ucRegisterStatusPageView.RegisterStatus.Success;
                }
                else
                {
                    if (startPage.GetUpgradeSelected() == false && ((LManager2)App.Instance.LManager).Upgradable == true)
                    {
                        status = ucRegisterStatusPageView.RegisterStatus.Upgradable;
                    }
                }

                (this.keyPage as ucRegisterKeyPageView).Visible = false;
                (this.statusPage as ucRegisterStatusPageView).Visible = true;

                this.statusPage.SetStatus(status);

                // From now on, Next runs the else branch below and closes the form.
                this.btnNext.Text = GlobalStrings.Fertig;
                this.btnBack.Visible = ((LManager2)App.Instance.LManager).Valid == false; // erst wenn die Codeeingabe nicht erfolgreich war

                this.activePage = ActivePage.StatusPage;
            }
            else
            {
                this.Close();
            }
        }

        /// <summary>
        /// Also reachable from the key page. The Upgradable flag is read again because parsing a
        /// key may have changed it, and Next gets its original caption back.
        /// </summary>
        private void btnBack_Click(object sender, EventArgs e)
        {
            (this.statusPage as ucRegisterStatusPageView).Visible = false;
            (this.keyPage as ucRegisterKeyPageView).Visible = false;
            (this.startPage as ucRegisterStartPageView).Visible = true;

            this.startPage.SetUpgradableStatus(((LManager2)App.Instance.LManager).Upgradable);

            this.btnNext.Text = GlobalStrings.Weiter;
            this.btnBack.Visible = false;

            this.activePage = ActivePage.StartPage;
        }

        private void lnkOrder_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            System.Diagnostics.Process.Start(Urls.Order);
        }
    }
}
