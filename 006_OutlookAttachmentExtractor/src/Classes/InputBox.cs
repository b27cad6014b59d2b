/*
 * Builds a modal one-line text prompt in code and shows it centred over a rectangle the caller
 * passes in. The prompt has a label, a text box prefilled from the caller's string, and OK and
 * Cancel buttons. The typed text is copied back into the ref argument whichever button closed the
 * dialog, so callers must check the returned DialogResult before using it.
 */
using OAEShared;
using System.Drawing;
using System.Windows.Forms;

namespace OutlookAttachmentExtractor.Classes
{
    internal class InputBox
    {

        public struct Rect
        {
            public int Left;
            public int Top;
            public int Width;
            public int Height;
        }

        public static DialogResult ShowInputDialog(ref string input, Rect rect)
        {
            var size = new Size(400, 100);
            using var inputBoxForm = new Form();
            inputBoxForm.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            inputBoxForm.ClientSize = size;
            inputBoxForm.Text = GlobalStrings.Vorschaudateiname;

            var label = new Label();
            label.Size = new Size(size.Width - 10, 23);
            label.TextAlign = ContentAlignment.BottomLeft;
            label.Location = new Point(5, 5);
            label.Text = GlobalStrings.EigenenVorschaudateinamenFestlegen + ":";
            inputBoxForm.Controls.Add(label);

            var textBox = new TextBox();
            textBox.Size = new Size(size.Width - 10, 23);
            textBox.Location = new Point(5, 32);
            textBox.Text = input;
            inputBoxForm.Controls.Add(textBox);

            var okButton = new Button();
            okButton.DialogResult = DialogResult.OK;
            okButton.Name = "okButton";
            okButton.Size = new Size(75, 23);
            okButton.Text = "&OK";
            // With a client width of 400, OK spans 240 to 315 and Cancel spans 320 to 395, leaving
            // 5 px between the buttons and 5 px to the right edge.
            okButton.Location = new Point(size.Width - 80 - 80, 70);
            inputBoxForm.Controls.Add(okButton);

            var cancelButton = new Button();
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.Name = "cancelButton";
            cancelButton.Size = new Size(75, 23);
            cancelButton.Text = "&" + GlobalStrings.Abbrechen;
            cancelButton.Location = new Point(size.Width - 80, 70);
            inputBoxForm.Controls.Add(cancelButton);

            inputBoxForm.AcceptButton = okButton;
            inputBoxForm.CancelButton = cancelButton;

            // Integer centring on the outer form size: with rect Left 100, Width 800 and a form
            // 410 wide, Left = 100 + (800 - 410) / 2 = 295. The result is smaller than rect.Left
            // when rect is narrower than the form.
            inputBoxForm.Left = rect.Left + ((rect.Width - inputBoxForm.Width) / 2);
            inputBoxForm.Top = rect.Top + ((rect.Height - inputBoxForm.Height) / 2);
            // Without Manual, the form's default start position would override the Left and Top
            // set above.
            inputBoxForm.StartPosition = FormStartPosition.Manual;

            DialogResult result = inputBoxForm.ShowDialog();
            input = textBox.Text;

            return result;
        }
    }
}
